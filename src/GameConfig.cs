using UnityEngine;

/// <summary>
/// Tuning values, from Resources/Data/Config/GameConfig.
/// </summary>
public class GameConfig : ScriptableObject
{
	private const string PATH = "Data/Config/GameConfig";

	// Seconds for one point of hunger to wear off.
	public float hungerDegenTime;
	// EXP an active, fed monster gains each second.
	public float expPerSecond;
	// The first three are the new player's party.
	public PredefinedMonster[] initialMonsterDataList;
	// Hunger and EXP one feeding gives.
	public int feedHunger;
	public int feedExp;

	public static GameConfig instance
	{
		get {
			return Resources.Load<GameConfig>(PATH);
		}
	}
}
