using UnityEngine;

/// <summary>
/// Holds only the current HP and MP totals, and both start at zero.
/// </summary>
public class CAbilityInfo
{
    // Property
    // 현재 HP
    public int TotalHP { get; set; }
    // 현재 MP
    public int TotalMP { get; set; }

    public CAbilityInfo()
    {
    }
}
