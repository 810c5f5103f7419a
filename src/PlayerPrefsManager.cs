using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Everything the game keeps between sessions, stored in PlayerPrefs. Monsters are stored one key
/// each ("Monster_" + id) beside the list of their ids.
/// </summary>
public static class PlayerPrefsManager
{
	private const string NEXT_MON_NUM = "NextMonNum";
	private const string MONSTER_LIST = "MonsterList";
	private const string MONSTER_PREFIX = "Monster_";
	private const string ACTIVE_MONSTERS = "ActiveMonsters";
	private const string TUTORIAL_PROGRESS = "TutorialProgress";
	private const string FIRST_PLAY_TIME = "FirstPlayTime";
	private const string LAST_SAVE_TIME = "LastSaveTime";
	private const string ITEM_LIST = "ItemList";
	private const string USER_DATA = "UserData";
	private const char SEPARATOR = ',';
	// Round-trip format, as the monster records use.
	private const string TIME_FORMAT = "O";

	// Each call uses up a number, starting at 1.
	public static int GetNextMonNum()
	{
		int monNum = PlayerPrefs.GetInt(NEXT_MON_NUM) + 1;
		PlayerPrefs.SetInt(NEXT_MON_NUM, monNum);
		return monNum;
	}

	public static List<Monster> GetMonsterList()
	{
		List<Monster> monsterList = new List<Monster>();
		foreach (string id in GetIds(MONSTER_LIST))
		{
			MonsterData monData = MonsterSerializer.Deserialize(PlayerPrefs.GetString(MONSTER_PREFIX + id));
			monsterList.Add(MonsterFactory.CreateMonster(monData));
		}
		return monsterList;
	}

	public static void SetMonsterList(List<Monster> monsterList)
	{
		PlayerPrefs.SetString(MONSTER_LIST, string.Join(SEPARATOR, monsterList.ConvertAll(x => x.MonsterId)));
	}

	public static void SetMonster(Monster monster)
	{
		PlayerPrefs.SetString(MONSTER_PREFIX + monster.MonsterId, MonsterSerializer.Serialize(monster));
	}

	public static void RemoveMonster(string monsterId)
	{
		PlayerPrefs.DeleteKey(MONSTER_PREFIX + monsterId);
	}

	public static string[] GetActiveMonsterIds()
	{
		return PlayerPrefs.GetString(ACTIVE_MONSTERS).Split(SEPARATOR);
	}

	// An empty slot is kept as an empty id.
	public static void SetActiveMonsters(Monster[] activeMonsters)
	{
		string[] ids = Array.ConvertAll(activeMonsters, x => x == null ? string.Empty : x.MonsterId);
		PlayerPrefs.SetString(ACTIVE_MONSTERS, string.Join(SEPARATOR, ids));
	}

	// 0 for a new player.
	public static int GetTutorialProgress()
	{
		return PlayerPrefs.GetInt(TUTORIAL_PROGRESS);
	}

	public static void SetTutorialProgress(int progress)
	{
		PlayerPrefs.SetInt(TUTORIAL_PROGRESS, progress);
	}

	// The game time of the first call (a new player's first start), kept from then on.
	public static DateTime GetFirstPlayTime()
	{
		if (!PlayerPrefs.HasKey(FIRST_PLAY_TIME))
		{
			PlayerPrefs.SetString(FIRST_PLAY_TIME, ServerTimeCache.UtcNow.ToString(TIME_FORMAT));
		}
		return GetTime(FIRST_PLAY_TIME);
	}

	// The game time of the last save; DateTime.MinValue before the first.
	public static DateTime GetLastSaveTime()
	{
		return PlayerPrefs.HasKey(LAST_SAVE_TIME) ? GetTime(LAST_SAVE_TIME) : DateTime.MinValue;
	}

	private static DateTime GetTime(string key)
	{
		return DateTime.ParseExact(PlayerPrefs.GetString(key), TIME_FORMAT, CultureInfo.InvariantCulture).ToUniversalTime();
	}

	// Items as "id:count" pairs.
	public static List<ItemData> GetItemList()
	{
		List<ItemData> itemList = new List<ItemData>();
		foreach (string entry in GetIds(ITEM_LIST))
		{
			string[] pair = entry.Split(':');
			itemList.Add(new ItemData { itemId = pair[0], count = int.Parse(pair[1]) });
		}
		return itemList;
	}

	public static void SetItemList(List<ItemData> itemList)
	{
		PlayerPrefs.SetString(ITEM_LIST, string.Join(SEPARATOR, itemList.ConvertAll(x => x.itemId + ":" + x.count)));
	}

	// A new player's values until saved ones exist.
	public static UserData GetUserData()
	{
		UserData data = new UserData();
		if (PlayerPrefs.HasKey(USER_DATA + "Name"))
		{
			data.PlayerName = PlayerPrefs.GetString(USER_DATA + "Name");
			data.PlayerGender = (Gender)PlayerPrefs.GetInt(USER_DATA + "Gender");
			data.AvatarId = PlayerPrefs.GetString(USER_DATA + "AvatarId");
			data.Diamond = PlayerPrefs.GetInt(USER_DATA + "Diamond");
			data.Gold = PlayerPrefs.GetInt(USER_DATA + "Gold");
			data.Food = PlayerPrefs.GetInt(USER_DATA + "Food");
			data.Stamina = PlayerPrefs.GetInt(USER_DATA + "Stamina");
			data.MaxStamina = PlayerPrefs.GetInt(USER_DATA + "MaxStamina");
			data.Level = PlayerPrefs.GetInt(USER_DATA + "Level");
			data.Exp = PlayerPrefs.GetInt(USER_DATA + "Exp");
			data.MaxExp = PlayerPrefs.GetInt(USER_DATA + "MaxExp");
			data.TapCount = PlayerPrefs.GetInt(USER_DATA + "TapCount");
		}
		return data;
	}

	public static void SetUserData(UserData data)
	{
		PlayerPrefs.SetString(USER_DATA + "Name", data.PlayerName);
		PlayerPrefs.SetInt(USER_DATA + "Gender", (int)data.PlayerGender);
		PlayerPrefs.SetString(USER_DATA + "AvatarId", data.AvatarId);
		PlayerPrefs.SetInt(USER_DATA + "Diamond", data.Diamond);
		PlayerPrefs.SetInt(USER_DATA + "Gold", data.Gold);
		PlayerPrefs.SetInt(USER_DATA + "Food", data.Food);
		PlayerPrefs.SetInt(USER_DATA + "Stamina", data.Stamina);
		PlayerPrefs.SetInt(USER_DATA + "MaxStamina", data.MaxStamina);
		PlayerPrefs.SetInt(USER_DATA + "Level", data.Level);
		PlayerPrefs.SetInt(USER_DATA + "Exp", data.Exp);
		PlayerPrefs.SetInt(USER_DATA + "MaxExp", data.MaxExp);
		PlayerPrefs.SetInt(USER_DATA + "TapCount", data.TapCount);
	}

	/// <summary>
	/// Writes the player's data, monsters, tutorial step and game time, saves PlayerPrefs, then calls
	/// back. There is no server, so sync changes nothing: everything is kept on the device.
	/// </summary>
	public static void SaveModifiedData(Action callback, bool sync)
	{
		SetUserData(UserData.Instance);
		MonsterManager.Instance.GetMonsterList().ForEach(MonsterManager.Instance.CommitMonster);
		SetTutorialProgress(TutorialManager.TutorialProgress);
		PlayerPrefs.SetString(LAST_SAVE_TIME, ServerTimeCache.UtcNow.ToString(TIME_FORMAT));
		PlayerPrefs.Save();
		if (callback != null)
		{
			callback();
		}
	}

	private static string[] GetIds(string key)
	{
		return PlayerPrefs.GetString(key).Split(new[] { SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
	}
}
