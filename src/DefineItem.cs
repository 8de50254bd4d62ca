/// <summary>
/// Item constants used by the item grow panels. The EQUIP_IDX range is the ability kinds that
/// ItemManager.GetEquipInfo reads.
/// </summary>
public static class DefineItem
{
    public const int ITEM_CLS_NORMAL = ItemManager.ITEM_CLASS_NORMAL;
    public const int ITEM_CLS_LEGEND = ItemManager.ITEM_CLASS_LEGEND;
    public const int ITEM_EQUIP_IDX_MAIN = AbilityManager.ABILITY_VALUE_KIND_NATTACK;
    public const int ITEM_EQUIP_IDX_TEXTURE = AbilityManager.ABILITY_VALUE_KIND_MOVESPEED;
    public const int ITEM_INVENINFO_DEFAULT = 0;
    public const int ITEM_INVENINFO_CLASS = 1;
    public const int ITEM_MONEY_GOLD = BuyButtonUI.TYPE_GOLD;
    public const int ITEM_TYPE_ETC = DataCate.FUNC;
    public const int ITEM_UPGRADE_MAX = server.DefineServer.MAX_ENCHANT;
}
