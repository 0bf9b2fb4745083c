// Stand-in for the ad network and the app store (not rebuilt): a reward video is always ready and
// counts as watched; the store answers every purchase "unpaid" (never "purchased").
using System;
using UnityEngine;

public class AdManagerV3
{
	public bool Running { get; private set; }
	public void Run() { Running = true; Debug.Log("ads: running"); }
	public void Stop() { Running = false; Debug.Log("ads: stopped"); }
	public bool IsPossibleToShowVideo() => true;

	public void ShowVideo(string placement, Action<bool> onFinished)
	{
		Debug.Log("ads: reward video " + placement + " watched");
		onFinished?.Invoke(true);
	}

	public void SkipInterstitial(float seconds) => Debug.Log("ads: no interstitial for " + seconds + "s");
}

namespace PriveLio.Store
{
	public class StoreBilling : IBillingMethod
	{
		public void Initialize(Action<string> callback) => callback?.Invoke("ready");

		public void Purchase(string productIdentifier, bool consumable, Action<string> callback)
		{
			Debug.Log("store: purchase " + productIdentifier + " - unpaid");
			callback?.Invoke("unpaid");
		}

		public void RestoreAllTransactions(Action<string[]> callback) => callback?.Invoke(new string[0]);

		public void OpenStore(string storeParam = null, bool reviewPage = false) =>
			Debug.Log("store: would open " + (reviewPage ? "this game's review page" : "the product page") + (storeParam == null ? "" : " for " + storeParam));

		public void SearchStore(string keyword) => Debug.Log("store: would search " + keyword);
		public void Dispose() { }
	}
}
