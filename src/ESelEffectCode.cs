/// <summary>
/// Effect layer and animation numbers in the select effect sprite.
/// </summary>
public enum ESelEffectCode
{
    ESEC_EFFECT3 = Define.EFFECT_LAYER_OBJECT_SORT,
    ESEC_TARGET = 0,
}
