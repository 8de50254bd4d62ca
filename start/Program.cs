// Does the engine's part for the game: loads update_scene, runs frames at the target frame rate
// until Application.Quit, and reads typed commands: show, click PATH, type PATH TEXT, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Filled by the reader thread and drained only by Main between frames, so commands reach the
    /// UI objects on the thread that runs the frames.
    /// </summary>
    static readonly BlockingCollection<string> _Commands = new BlockingCollection<string>();

    public static void Main()
    {
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                _Commands.Add(line);
            // When input ends, ReadLine returns null, and a queued quit then stops the frame loop.
            _Commands.Add("quit");
        });
        // A background thread still blocked in ReadLine does not keep the process alive once Main
        // returns.
        reader.IsBackground = true;
        reader.Start();

        // The engine loads the game's assembly at start, before the first scene.
        System.Reflection.Assembly.Load("Game");
        SceneManager.LoadScene(UpdateScene.NAME);
        while (!EngineLoop.QuitRequested)
        {
            string command;
            // Every queued command runs before the next frame.
            while (_Commands.TryTake(out command))
                Run(command);
            EngineLoop.RunFrame();
            // A target of 0 or less falls back to 30; the sleep uses integer division, so 60 fps
            // sleeps 16 ms and 30 fps sleeps 33 ms.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            Thread.Sleep(1000 / fps);
        }
    }

    static void Run(string command)
    {
        // At most three parts, so the text of type keeps its spaces: "type Canvas/Name my hero"
        // gives type, Canvas/Name and "my hero".
        string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "show":
                foreach (Component c in Shown())
                    Console.WriteLine(Describe(c));
                break;
            case "click":
                Component target = words.Length > 1 ? Find(words[1]) : null;
                if (target is Button) ((Button)target).OnPointerClick(null);
                else if (target is Toggle) ((Toggle)target).OnPointerClick(null);
                else Console.WriteLine("no button or toggle at " + (words.Length > 1 ? words[1] : ""));
                break;
            case "type":
                InputField field = words.Length > 1 ? Find(words[1]) as InputField : null;
                if (field == null) { Console.WriteLine("no input field at " + (words.Length > 1 ? words[1] : "")); break; }
                // With no text given the field is emptied, and onEndEdit is raised so its
                // listeners react as if editing had ended.
                field.text = words.Length > 2 ? words[2] : string.Empty;
                field.onEndEdit.Invoke(field.text);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: show | click PATH | type PATH TEXT | quit");
                break;
        }
    }

    static IEnumerable<Component> Shown()
    {
        // Lists texts, then input fields, then buttons, then toggles, skipping any that are
        // inactive in the hierarchy.
        foreach (Type type in new[] { typeof(Text), typeof(InputField), typeof(Button), typeof(Toggle) })
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(type))
                if (((Component)o).gameObject.activeInHierarchy)
                    yield return (Component)o;
    }

    /// <summary>
    /// Returns the first active Button, Toggle or InputField whose full path matches exactly; a
    /// Text with that path is passed over, and none found gives null.
    /// </summary>
    static Component Find(string path)
    {
        foreach (Component c in Shown())
            if (PathOf(c.transform) == path && (c is Button || c is Toggle || c is InputField))
                return c;
        return null;
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        // Prepends each parent's name up to the root, e.g. Canvas/Panel/OK.
        for (Transform p = t.parent; p != null; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }

    static string Describe(Component c)
    {
        string path = PathOf(c.transform);
        if (c is Text) return "text   " + path + " = " + ((Text)c).text;
        if (c is InputField) return "input  " + path + " = " + ((InputField)c).text;
        if (c is Toggle) return "toggle " + path + " = " + (((Toggle)c).isOn ? "on" : "off");
        // Any component that is not a Text, InputField or Toggle is described as a button.
        return "button " + path;
    }
}
