/// <summary>
/// Effect layer and animation numbers in the common sprite.
/// </summary>
public enum ECommonSprIndex
{
    ECSI_EFFECT3 = Define.EFFECT_LAYER_OBJECT_SORT,
    ECSI_EFFECT4 = Define.EFFECT_LAYER_OBJECT_FRONT,
    ECSI_READY = 0,
    ECSI_FACTORY1 = 1,
    ECSI_FAIL = 2,
}
