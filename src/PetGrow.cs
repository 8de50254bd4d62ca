/// <summary>
/// Pet grow table columns (DataOffset.PETGROW_*).
/// </summary>
public static class PetGrow
{
    /// <summary>
    /// Each constant is a column offset into the pet growth table, not a stored value.
    /// </summary>
    public const int EXP = DataOffset.PETGROW_NEXT_UPGRADE_EXP;
    /// <summary>
    /// MATERIAL_EXP and MATERIAL_EXP_PLUS take the base and tick upgrade exp columns.
    /// </summary>
    public const int MATERIAL_EXP = DataOffset.PETGROW_USE_UPGRADE_BASEEXP;
    public const int MATERIAL_EXP_PLUS = DataOffset.PETGROW_USE_UPGRADE_TICKEXP;
    /// <summary>
    /// The four cost constants each point at a different gold column: upgrade, compose, evolution
    /// and transcend.
    /// </summary>
    public const int COST = DataOffset.PETGROW_NEXT_UPGRADE_GOLD;
    public const int COMPOSE_COST = DataOffset.PETGROW_NEXT_COMPOSE_GOLD;
    public const int EVOULUTION_COST = DataOffset.PETGROW_NEXT_EVOLUTION_GOLD;
    public const int TRANSCEND_COST = DataOffset.PETGROW_NEXT_TRANSCEND_GOLD;
    public const int ADVANCE_MATERIAL_CNT = DataOffset.PETGROW_NEXT_ADVANCE_COUNT;
}
