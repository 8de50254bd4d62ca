/*
 * ChangeMenuInfo is a value type that carries a change kind, a path, a state and an optional
 * dictionary of int keys to string values. Its PutData overloads store bools, ints and longs as
 * strings, and its GetData overloads parse them back, returning a default when the dictionary, the
 * key or a parsable value is missing. EventController, on Awake, adds an event system and two
 * input modules to its own game object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public struct ChangeMenuInfo
{
    public const int TYPE_NONE = 0;
    public const int TYPE_APPEND = 1;
    public const int TYPE_CHANGE = 2;
    public const int TYPE_REFRESH = 3;
    public const int TYPE_TABCHANGE = 4;
    public const int TYPE_CLOSE = 5;

    public int ChangeType;
    public string Path;
    public int State;
    public Dictionary<int, string> Data;

    /// <summary>
    /// The shorter constructors set State to -1 and leave Data null; PutData creates the dictionary
    /// on first use.
    /// </summary>
    public ChangeMenuInfo(int type)
    {
        ChangeType = type;
        Path = null;
        State = -1;
        Data = null;
    }

    public ChangeMenuInfo(int type, string path)
    {
        ChangeType = type;
        Path = path;
        State = -1;
        Data = null;
    }

    public ChangeMenuInfo(int type, string path, int state)
    {
        ChangeType = type;
        Path = path;
        State = state;
        Data = null;
    }

    public ChangeMenuInfo(int type, string path, int state, Dictionary<int, string> data)
    {
        ChangeType = type;
        Path = path;
        State = state;
        Data = data;
    }

    /// <summary>
    /// A bool is stored as "1" or "0", the form GetData(key, bool) reads back.
    /// </summary>
    public void PutData(int key, bool value)
    {
        PutData(key, (value ? 1 : 0).ToString());
    }

    public void PutData(int key, int value)
    {
        PutData(key, value.ToString());
    }

    public void PutData(int key, long value)
    {
        PutData(key, value.ToString());
    }

    /// <summary>
    /// Because this is a struct, the dictionary created here belongs only to the variable PutData
    /// is called on; copies taken before the first PutData still have a null Data.
    /// </summary>
    public void PutData(int key, string value)
    {
        if (Data == null)   Data = new Dictionary<int, string>();

        // Dictionary.Add throws ArgumentException when the key is already present, so each key can
        // be put only once.
        Data.Add(key, value);
    }

    public bool GetData(int key, bool defaultValue)
    {
        if (Data == null)   return defaultValue;

        int value;
        // Only a parsed value of 1 gives true: "2" gives false, and "abc" or a missing key gives
        // defaultValue.
        if (Data.ContainsKey(key) && int.TryParse(Data[key], out value))    return value == 1 ? true : false;
        else    return defaultValue;
    }

    public int GetData(int key)
    {
        return GetData(key, 0);
    }

    public int GetData(int key, int defaultValue)
    {
        if (Data == null)   return defaultValue;

        // int.TryParse writes 0 to its out argument on failure, so a present but unparsable value
        // returns 0, not the caller's default; for example "abc" with default 5 returns 0.
        if (Data.ContainsKey(key))  int.TryParse(Data[key], out defaultValue);

        return defaultValue;
    }

    public long GetData(int key, long defaultValue)
    {
        if (Data == null) return defaultValue;

        // The long overload behaves the same way: a present but unparsable value returns 0.
        if (Data.ContainsKey(key))  long.TryParse(Data[key], out defaultValue);

        return defaultValue;
    }

    public string GetData(int key, string defaultValue)
    {
        if (Data == null)   return defaultValue;

        if (Data.ContainsKey(key))  return Data[key];
        else    return defaultValue;
    }
}

public class EventController : Singleton<EventController>
{
    public EventController() { }

    void Awake()
    {
        var es = this.gameObject.AddComponent<EventSystem>();
        // Screen.dpi / 2.54 is pixels per centimetre, so the drag threshold is half a centimetre;
        // at 254 dpi that is 0.5 × 100 = 50 pixels, and a dpi of 0 gives a threshold of 0.
        es.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);
        var smi = this.gameObject.AddComponent<StandaloneInputModule>();
        var tim = this.gameObject.AddComponent<TouchInputModule>();
    }
}
