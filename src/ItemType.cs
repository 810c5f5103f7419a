using UnityEngine;

/// <summary>
/// Static definition of an item, loaded from Resources/Data/ItemData.
/// </summary>
public class ItemType : ScriptableObject
{
	public string id;
}
