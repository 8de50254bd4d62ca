/// <summary>
/// Save types of the character update request: 1 after a waypoint saves the town, 2 after an
/// equipment change, 3 on entering a town map (the literal values other callers send).
/// </summary>
public enum eSTATUS_PROT_TYPE
{
    EStatus_Prot_SaveTypes_TownSave = 1,
    EStatus_Prot_SaveTypes_TownMap = 3,
    EStatus_Prot_SaveTypes_Combat = 2,
}
