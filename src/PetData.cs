/// <summary>
/// Pet table columns (DataOffset.PET_*) and pet rarities.
/// </summary>
public static class PetData
{
    /// <summary>
    /// Same column as Pet.ICON, so the monster code read here also serves as the pet icon.
    /// </summary>
    public const int MONSTER = DataOffset.PET_MON_CODE;
    public const int CLASS = DataOffset.PET_MINCLASS;
    public const int ELEMENT = DataOffset.PET_ELEMENT;
    public enum Pet
    {
        ICON = DataOffset.PET_MON_CODE,
        ELEMENT = DataOffset.PET_ELEMENT,
    }
    public enum Rarity
    {
        /// <summary>
        /// Pet rarities reuse the item class values from ItemManager.
        /// </summary>
        LEGEND = ItemManager.ITEM_CLASS_LEGEND,
        SUPREME = ItemManager.ITEM_CLASS_GOD,
    }
}
