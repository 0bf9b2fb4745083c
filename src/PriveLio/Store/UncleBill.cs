using System;

namespace PriveLio.Store
{
	//=======================================================
	/// <summary>
	/// In-app purchases through the store behind IBillingMethod.
	/// </summary>
	public static class UncleBill
	{
		static IBillingMethod method;

		public static bool IsRich { get { return Wallet.GetItemCount("adfree") > 0; } }

		//-----------------------------------------------------
		public static void Init(IBillingMethod _method)
		{
			method = _method;
			method.Initialize(result => { });
		}

		//-----------------------------------------------------
		public static void AskForBuy(string priceId, bool consumable, Action<bool> callback)
		{
			method.Purchase(priceId, consumable, result => callback(result == "purchased"));
		}

		//-----------------------------------------------------
		public static void OpenStore(string storeParam, bool reviewPage)
		{
			method.OpenStore(storeParam, reviewPage);
		}
	}
}
