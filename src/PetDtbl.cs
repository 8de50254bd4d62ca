/// <summary>
/// Pet table columns (DataOffset.PET_*).
/// </summary>
public static class PetDtbl
{
    public enum column
    {
        CLASS = DataOffset.PET_MINCLASS,
        KIND = DataOffset.PET_KIND,
        TYPE = DataOffset.PET_KIND,
        ELEMENT = DataOffset.PET_ELEMENT,
    }
}
