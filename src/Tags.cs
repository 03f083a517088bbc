public static class Tags
{
	/// <summary>
	/// Each name is also the GameObject tag of the pooled objects it groups.
	/// </summary>
	public enum GameTags
	{
		UI,
		FX
	}
}
