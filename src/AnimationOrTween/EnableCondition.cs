namespace AnimationOrTween
{
	/// <summary>
	/// Used for tweens -- whether the animation should be enabled or not at the end of the animation.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do not enable or disable anything. Enable state result depends on the initial state in which the animation started.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable at the end, regardless of direction.
		/// </summary>

		EnableThenPlay = 1,
	}
}
