/*
 * Guides the map move tutorial on the world map. It targets the forest object first, then the gate
 * item for one map code, then the teleport button of the move popup. Gate items are read from
 * ObjPanelContainer when that step is processed, and the popup is found under
 * PopupController.Instance.
 */
using UnityEngine;

public class TutorialWorldMapUI : TutorialBase
{
    public GameObject ObjForest;
    public GameObject ObjPanelContainer;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_MOVE_MAP:
                {
                    if (step == TutorialStep.MOVE_MAP_FOREST_CLICK)
                    {
                        _Tutorial.SetTargetObject(ObjForest);
                    }
                    else if (step == TutorialStep.MOVE_MAP_MAP_CLICK)
                    {
                        // The first gate whose MapCode equals 80009 is targeted and the search
                        // stops; with no match, no target is set.
                        WorldMapGateItem[] items = ObjPanelContainer.GetComponentsInChildren<WorldMapGateItem>();
                        if (items != null)
                        {
                            for (int i = 0; i < items.Length; ++i)
                            {
                                if (items[i].MapCode == 80009)
                                {
                                    _Tutorial.SetTargetObject(items[i].gameObject);
                                    break;
                                }
                            }
                        }
                    }
                    else if (step == TutorialStep.MOVE_MAP_MOVE)
                    {
                        WorldMapMovePopup popup = PopupController.Instance.GetComponentInChildren<WorldMapMovePopup>();
                        // The target is the parent of BtnTeleport, and nothing is set until the
                        // move popup exists.
                        if (popup != null)
                            _Tutorial.SetTargetObject(popup.BtnTeleport.transform.parent.gameObject);
                    }
                } break;
        }
    }
}
