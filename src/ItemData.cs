using System;

/// <summary>
/// An item id with a count: an evolve material of a monster type, or an item the player holds.
/// </summary>
[Serializable]
public class ItemData
{
	public string itemId;
	public int count;
}
