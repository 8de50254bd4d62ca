/// <summary>
/// Function buff kinds that heal.
/// </summary>
public enum EBuffFunctionType
{
    EBST_INC_HP_POTION = 1,
    EBST_PERCENT_INC_HP = 2,
    EBST_NPC_INC_HP = 3,
    EBST_INC_MP = 4,
}
