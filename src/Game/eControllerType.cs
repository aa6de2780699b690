namespace Game
{
	/// <summary>
	/// Which of a fielder's movement controllers a task acts on: the navigation agent used by the
	/// AI, the character controller used under user control, or both.
	/// </summary>
	public enum eControllerType
	{
		None,
		All,
		Ai,
		User
	}
}
