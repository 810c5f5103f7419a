/*
 * Finds item definitions by id among all ItemType assets, loaded once on first use.
 */
using System;
using UnityEngine;

public static class ItemDatabase
{
	private static readonly ItemType[] itemTypeList;

	static ItemDatabase()
	{
		itemTypeList = Resources.LoadAll<ItemType>("Data/ItemData");
	}

	// Null for an empty or unknown id.
	public static ItemType GetItemType(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		// The first match wins; null when none matches.
		return Array.Find<ItemType>(itemTypeList, x => x.id == id);
	}
}
