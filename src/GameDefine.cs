/// <summary>
/// Pet inventory limits.
/// </summary>
public static class GameDefine
{
    public const int INVEN_PET_MAX = Inventory.MAX_EQUIP_PET_SLOT;
}
