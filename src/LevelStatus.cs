/// <summary>
/// The level's status, shared by its scripts: the level's own components register themselves here when
/// they wake.
/// </summary>
public static class LevelStatus {
	public static GameStatus gameStatus;
	public static SkySystem skySystem;
	public static Player player;
}
