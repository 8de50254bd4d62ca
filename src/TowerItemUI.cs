/*
 * Groups the FloorItemUI entries of one tower block, giving each a consecutive floor number and
 * sharing one click listener among them.
 */
using Lean;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TowerItemUI : MonoBehaviour
{
    public FloorItemUI[] ObjFloors;

    int nFloorCount;

    void Awake()
    {
        nFloorCount = ObjFloors.Length;
    }
    

    public void SetListener(Action<int> listener)
    {
        for (int i = 0; i < nFloorCount; i++)
        {
            ObjFloors[i].SetListener(listener);
        }
    }

    public void RefreshInfo(int index)
    {
        for (int i = 0; i < nFloorCount; i++)
        {
            // With 5 floors per block, block 2 covers floors 10 to 14.
            ObjFloors[i].RefreshInfo(nFloorCount * index + i);
        }
    }
}
