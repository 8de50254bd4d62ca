/// <summary>
/// Animation constants.
/// </summary>
public static class CDefinePack
{
    public static class animDefine
    {
        public const int RALPHAANI_0 = Define.REPEAT_KIND_ONCEEND;
    }
}
