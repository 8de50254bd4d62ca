/// <summary>
/// Effect layers (Define.EFFECT_LAYER_*).
/// </summary>
public enum LAYER
{
    LAYER_BACKGROUND = Define.EFFECT_LAYER_OBJECT_BACK,
    LAYER_CLIENTUI = Define.EFFECT_LAYER_OBJECT_FRONT,
}
