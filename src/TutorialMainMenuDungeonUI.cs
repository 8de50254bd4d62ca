/*
 * For the infinite dungeon kind at step INFINITE_TO_MENU, targets the dungeon entry object
 * assigned in ObjInfinite; every other kind and step leaves the tutorial untouched.
 */
using UnityEngine;

public class TutorialMainMenuDungeonUI : TutorialBase 
{
    public GameObject ObjInfinite;

    public override void OnProcess()
    {
        int kind = _Tutorial.GetKind();
        int step = _Tutorial.GetStep();

        switch (kind)
        {
            case TutorialController.KIND_INFINITE:
                if (step == TutorialStep.INFINITE_TO_MENU)
                {
                    // 던전입장
                    _Tutorial.SetTargetObject(ObjInfinite);
                }
                break;
        }
    }
}
