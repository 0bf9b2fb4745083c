using System;

namespace PriveLio
{
	//=======================================================
	public class ShopReward
	{
		public string itemId;
		public int count;
	}

	//=======================================================
	public class ShopItem
	{
		public string id;
		public bool consumable;
		public ShopReward[] rewards;

		public string GetPriceID()
		{
			return id;
		}
	}

	//=======================================================
	/// <summary>
	/// The shop catalog.
	/// </summary>
	public class UncleBillContext
	{
		static readonly ShopItem[] items =
		{
			Item("hint3", true, "hint", 3),
			Item("hint7", true, "hint", 7),
			Item("hint15", true, "hint", 15),
			Item("adfree", false, "adfree", 1),
		};

		static ShopItem Item(string id, bool consumable, string itemId, int count)
		{
			return new ShopItem { id = id, consumable = consumable, rewards = new[] { new ShopReward { itemId = itemId, count = count } } };
		}

		//-----------------------------------------------------
		public ShopItem GetShopItemByID(string id)
		{
			return Array.Find(items, item => item.id == id);
		}
	}
}
