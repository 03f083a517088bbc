/// <summary>
/// The game types that a LevelData can carry in its _gameType field.
/// </summary>
public enum GameType
{
	Race,
	RTMRaceToFinish
}

public class LevelData
{
	public GameType _gameType;
}
