using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars a player can pick, from Resources/Data/AvatarDatabase.
/// </summary>
public class AvatarDatabase : ScriptableObject
{
	public List<AvatarData> avatarList;

	public static AvatarDatabase Instance
	{
		get {
			return Resources.Load<AvatarDatabase>("Data/AvatarDatabase");
		}
	}

	public AvatarData GetAvatarData(string id)
	{
		return avatarList.Find(x => x.id == id);
	}
}
