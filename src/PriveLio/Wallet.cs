using System;
using UnityEngine;

namespace PriveLio
{
	//=======================================================
	public class InventoryItem
	{
		public string id;
		public int count;
	}

	//=======================================================
	/// <summary>
	/// Item counts kept in PlayerPrefs under "wallet_" + id.
	/// </summary>
	public static class Wallet
	{
		public static Action<InventoryItem, int> itemChangedCallback;

		//-----------------------------------------------------
		public static int GetItemCount(string id)
		{
			return PlayerPrefs.GetInt("wallet_" + id);
		}

		//-----------------------------------------------------
		public static void Gain(string id, int count, string reason)
		{
			var item = new InventoryItem { id = id, count = GetItemCount(id) + count };
			PlayerPrefs.SetInt("wallet_" + id, item.count);
			if( itemChangedCallback != null ) itemChangedCallback(item, count);
		}

		//-----------------------------------------------------
		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
