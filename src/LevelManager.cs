public static class LevelManager
{
	/// <summary>
	/// The EXP bar of a level grows by 100 a level: 100 at level 1, 200 at level 2, and so on.
	/// </summary>
	public static int GetMonsterMaxExp(int level)
	{
		return level * 100;
	}
}
