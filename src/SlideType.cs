/// <summary>
/// Slide direction options; None is the zero value an unset field holds.
/// </summary>
public enum SlideType
{
	None,
	Horizontal,
	Vertial
}
