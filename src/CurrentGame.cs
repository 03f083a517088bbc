/// <summary>
/// What the menus chose for the game being played.
/// </summary>
public static class CurrentGame
{
	public static LevelData currentLevelData;
	public static string currSelectedDrone = "scout";
}
