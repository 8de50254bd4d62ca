/*
 * Script scene driver. Each frame the ForceScript instance processes and draws, then a touch not
 * caught by the raycast check is passed to it in world coordinates.
 */
using UnityEngine;

public class ScriptScene : MonoBehaviour
{
    public const string NAME = "script_scene";

    private ForceScript cScript;
    private CPoint ptPos = new CPoint();

    private void Awake()
    {
        cScript = ForceScript.Instance;

        Camera.main.aspect = 5.0f / 3.0f;
    }
    
    void Update()
    {
        cScript.OnProcess();
        cScript.OnDraw();

        _CheckTouch();
    }

    private void _CheckTouch()
    {
        var ptCanvas = TouchRayCastManager.GetTouchRayCast(null);
        if (ptCanvas.IsRayCast)
        {
            return;
        }

        var worldPt = Camera.main.ScreenToWorldPoint(ptCanvas.Position);
        // Y is negated and both axes are truncated toward zero, so world (12.7, 3.4) becomes (12,
        // -3). ptPos is reused every frame.
        Util.SetPoint(ptPos, (int)worldPt.x, (int)-worldPt.y);

        cScript.ScriptTouchCheck(ptPos);
    }
}
