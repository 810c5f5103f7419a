using System.Collections.Generic;

/// <summary>
/// The items the player holds, read from and written to PlayerPrefsManager.
/// </summary>
public static class ItemManager
{
	// Null when the player holds none of this item.
	public static ItemData GetItem(ItemType itemType)
	{
		return PlayerPrefsManager.GetItemList().Find(x => x.itemId == itemType.id);
	}

	public static void AddItem(ItemType itemType, int count)
	{
		List<ItemData> itemList = PlayerPrefsManager.GetItemList();
		ItemData item = itemList.Find(x => x.itemId == itemType.id);
		if (item == null)
		{
			item = new ItemData { itemId = itemType.id };
			itemList.Add(item);
		}
		item.count += count;
		PlayerPrefsManager.SetItemList(itemList);
	}
}
