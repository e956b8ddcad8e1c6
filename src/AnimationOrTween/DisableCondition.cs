namespace AnimationOrTween
{
	/// <summary>
	/// What to do after this animation finishes:
	/// 1) do nothing
	/// 2) disable the game object the animation is attached to
	/// 3) disable the game object, but only if animation was played in reverse
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// DisableAfterReverse and DisableAfterForward match the sign of Direction, −1 and +1.
		/// </summary>
		DisableAfterReverse  = -1,
		DoNotDisable         =  0,
		DisableAfterForward  =  1,
	}
}
