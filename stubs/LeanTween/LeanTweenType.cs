// Replaces the LeanTween tweening library, which NuGet doesn't serve here: the ease types that
// the game uses (linear is the default of every tween).
public enum LeanTweenType
{
	linear,
	easeOutQuad,
	easeInBack,
	easeOutBack,
}
