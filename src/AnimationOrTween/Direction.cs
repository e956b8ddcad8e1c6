namespace AnimationOrTween
{
	/// <summary>
	/// What to perform when one of these actions happens:
	/// Moving forward, moving in reverse, or toggling between forward and reverse.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are −1 and +1, so each can act as a sign.
		/// </summary>
		Reverse   = -1,
		Toggle    =  0,
		Forward   =  1,
	}
}
