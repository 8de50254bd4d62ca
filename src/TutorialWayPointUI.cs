/*
 * For the waypoint tutorial, targets the save waypoint object at WAYPOINT_SAVE and the close
 * object at WAYPOINT_CLOSE, both assigned as fields; WAYPOINT_CLICK and other kinds set no target
 * here.
 */
using UnityEngine;

public class TutorialWayPointUI : TutorialBase 
{
    public GameObject ObjSaveWayPoint;
    public GameObject ObjClose;
	
	public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            // 웨이포인트
            case TutorialController.KIND_WAYPOINT:
                if (step == TutorialStep.WAYPOINT_SAVE)
                {
                    _Tutorial.SetTargetObject(ObjSaveWayPoint);
                }
                else if (step == TutorialStep.WAYPOINT_CLOSE)
                {
                    _Tutorial.SetTargetObject(ObjClose);
                }
                break;
        }
	}
}
