/// <summary>
/// Number of special buff slots, the length of CHeroObj.pSpecialBuff.
/// </summary>
public enum SPECIAL_BUFF
{
	D_MAXNUM = 2,
}
