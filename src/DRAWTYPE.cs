/// <summary>
/// Draw type passed to ForceSprite.Sprite_drawAni with a sprite move point; 1 as in the monster and
/// battle character draws.
/// </summary>
public enum DRAWTYPE
{
	DRAWTYPE_TILEMOVE = 1,
}
