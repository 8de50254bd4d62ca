/*
 * Holds one item's database ID, code, grade and open flag; setting Code also sets Type from the
 * code's category.
 */
using Lean;

using UnityEngine;
using UnityEngine.UI;

public class DecadItem
{
    public const int TYPE_EQUIP = 0;
    public const int TYPE_PET = 1;

    private int _Code;

    public DecadItem()
    {
        IsOpen= false;
    }

    public int Type { get; set; }
    public long DBID { get; set; }
    public int Code { get { return _Code; } set {
        _Code= value;

        // Category 1 maps to TYPE_EQUIP; every other category, including unknown ones, becomes
        // TYPE_PET.
        if( Util.GetCategory(_Code) == 1 )
        {
            Type= TYPE_EQUIP;
        }
        else
        {
            Type= TYPE_PET;
        }
    } }
    public int Grade { get; set; }
    public bool IsOpen { get; set; }
}
