/// <summary>
/// NPC kinds shown on the mini map (Define.NPC_TYPE_*).
/// </summary>
public static class eNpcShop
{
    public const int SHOP = Define.NPC_TYPE_POTION;
    public const int STORAGE = Define.NPC_TYPE_BANK;
    public const int SCALLION = Define.NPC_TYPE_FORGE;
}
