namespace AnimationOrTween
{
	/// <summary>
	/// Whether the tween will play normally (forward), or in reverse.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
