/// <summary>
/// VIP reward table columns (DataOffset.VIP_REWARD_*).
/// </summary>
public enum Constant_DB_Vip_Reward
{
    CODE = DataOffset.VIP_REWARD_CODE,
    COUNT = DataOffset.VIP_REWARD_VALUE,
}
