/// <summary>
/// The scenes LevelLoader can load; each enum name is used as the scene name.
/// </summary>
public enum GameLevels
{
	MainMenu
}
