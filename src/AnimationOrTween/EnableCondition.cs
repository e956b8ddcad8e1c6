namespace AnimationOrTween
{
	/// <summary>
	/// What tasks must be completed in order for the animation to start:
	/// 1) Nothing
	/// 2) Enable the game object the animation is attached to
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// With DoNothing the object is not enabled first, so a disabled object is not made active
		/// before playing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay  = 1,
	}
}
