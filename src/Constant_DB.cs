/// <summary>
/// Seed shop, VIP and special store codes.
/// </summary>
public static class Constant_DB
{
    public enum SEEDSHOP_TYPE
    {
        GOLD = 0,
        SEED = 1,
        LOTTERY = 2,
        RANDOM = 3,
        SOCKETRANDOM = 4,
        COSTUME = 5,
        WING = 6,
        CONSUME = 7,
    }
    /// <summary>
    /// GOLD takes DataType.COST_GOLD, while REAL and MONEY are fixed at 5 and 6.
    /// </summary>
    public enum SEEDSHOP_COSTTYPE
    {
        GOLD = DataType.COST_GOLD,
        REAL = 5,
        MONEY = 6,
    }
    /// <summary>
    /// Values are BuyButtonUI.TYPE_* codes, so they are not positions and need not run in order.
    /// </summary>
    public enum SEEDSHOP_BUTTON_TYPE
    {
        COST = BuyButtonUI.TYPE_SEED,
        COST_2 = BuyButtonUI.TYPE_GOLD,
        COST_KR = BuyButtonUI.TYPE_KOR,
        COST_EN = BuyButtonUI.TYPE_ENG,
        COST_JP = BuyButtonUI.TYPE_HKD,
        COST_CHINA = BuyButtonUI.TYPE_NTD,
    }
    public enum LANGUAGE
    {
        KR = 0,
        EN = 1,
    }
    /// <summary>
    /// Both members equal NotificationManager.TYPE_VIP_MENU, so they compare equal and cannot both
    /// be case labels in one switch.
    /// </summary>
    public enum NOTIFICATION_TYPE
    {
        VIP_REWARD = NotificationManager.TYPE_VIP_MENU,
        VIP_GIFT = NotificationManager.TYPE_VIP_MENU,
    }
    public enum SEED_TAB_INDEX
    {
        SEED = SeedShopMenu.STATE_SEED,
    }
    public enum FACE_CODE
    {
        SPECIALSTORE = 0,
    }
    public enum TYPE
    {
        PET = 0,
        COSTUME = 1,
    }
}
