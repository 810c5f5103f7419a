/// <summary>
/// The player's profile and wallet, read once from PlayerPrefsManager and saved by
/// PlayerPrefsManager.SaveModifiedData. The initial values are a new player's.
/// </summary>
public class UserData
{
	private static UserData instance;

	public static UserData Instance
	{
		get {
			if (instance == null)
			{
				instance = PlayerPrefsManager.GetUserData();
			}
			return instance;
		}
	}

	public string PlayerName { get; set; } = "Player";
	public Gender PlayerGender { get; set; } = Gender.Male;
	public string AvatarId { get; set; } = "av0001";
	public int Diamond { get; set; } = 10;
	public int Gold { get; set; } = 1000;
	// Enough for the tutorial's feeds.
	public int Food { get; set; } = 20;
	public int Stamina { get; set; } = 10;
	public int MaxStamina { get; set; } = 10;
	public int Level { get; set; } = 1;
	public int Exp { get; set; }
	public int MaxExp { get; set; } = 100;
	public int TapCount { get; set; }
}
