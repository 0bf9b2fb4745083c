/*
 * Shows a pooled store row for one of three offers: a hint pack, the ad-free purchase, or a
 * rewarded video. Set hides every icon and button, then enables the ones for its type and fills in
 * the texts. Select handles a tap: purchases go through Purchase, which locks the scene, asks the
 * store, credits the wallet on success, and calls back so the row can update.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Store;

public class StoreItem : BMRecycler {
	[SerializeField]
	private GameObject[] iconObj;
	[SerializeField]
   	private tk2dTextMesh countText;
	[SerializeField]
   	private tk2dTextMesh priceText;
   	[SerializeField]
   	private tk2dTextMesh rewardText;
  	[SerializeField]
	private GameObject[] buttonObjs;

   	private STORE_TYPE type;
   	private int count;
   	private Action action;
	
	public void Set(STORE_TYPE _type, int _count, string _price, Action _action = null) {
  		type = _type;
  		count = _count;
  		
  		// Hiding everything first clears whatever an earlier Set call left enabled.
  		for(int i=0; i<iconObj.Length; i++) iconObj[i].SetActive(false);
  		for(int i=0; i<buttonObjs.Length; i++) buttonObjs[i].SetActive(false);
  		
  		switch(type) {
  			case STORE_TYPE.HINT:
  			{
  				iconObj[0].SetActive(true);
  				countText.text = _count.ToString();
  				buttonObjs[0].SetActive(true);
  				priceText.text = _price;
  			}
  			break;
  			
  			case STORE_TYPE.ADFREE:
  			{
  				iconObj[1].SetActive(true);
  				buttonObjs[0].SetActive(true);
  				
  				// If ad-free is already owned (wallet count above 0), the button is grey, disabled
  				// and labelled Purchased. Otherwise it is green and tappable with a fixed price
  				// label.
  				if(Wallet.GetItemCount("adfree") > 0) {
  					priceText.text = "Purchased";
  					priceText.scale = Vector3.one * 0.7f;
  					buttonObjs[0].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_grey";
  					buttonObjs[0].GetComponent<BoxCollider>().enabled = false;
  				}
  				else {
  					priceText.text = "$1.99";
  					buttonObjs[0].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_green";
  					buttonObjs[0].GetComponent<BoxCollider>().enabled = true;
  				}
  			}
  			break;
  			
  			case STORE_TYPE.REWARD:
  			{
  				iconObj[2].SetActive(true);
  				buttonObjs[1].SetActive(true);
  				
  				// The reward button is enabled only while the ad manager reports a video is ready;
  				// otherwise it is greyed out with a wait message.
  				if(Context.AdManager.IsPossibleToShowVideo()) {
  					rewardText.text = "Watch video\nget free hint";
  					buttonObjs[1].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_green";
  					buttonObjs[1].GetComponent<BoxCollider>().enabled = true;
  				}
  				else {
  					rewardText.text = "Please wait\na moment";
  					buttonObjs[1].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_grey";
  					buttonObjs[1].GetComponent<BoxCollider>().enabled = false;
  				}
  			}
  			break;
  		}
  		action = _action;
  	}
  	
  	private void Select() {
  		BMSoundHelper.Play("UIclick");
  		switch(type) {
  			case STORE_TYPE.HINT:
  			{
  				// The bundle ID is "hint" plus the pack size; for example, count 5 asks for
  				// "hint5". On success, count is added to hintCount and saved.
  				Purchase("hint" + count, success => {
					if(success) {
						DataContainer<Data.Root>.Data.gameData.record.hintCount += count;
          				DataContainer<Data.Root>.Data.gameData.SaveContext();
					}
  				});
  			}
  			break;
  			
  			case STORE_TYPE.ADFREE:
  			{
  				Purchase("adfree", success => {
					if(success) {
						Context.AdManager.Stop();
  					
  						priceText.text = "Purchased";
  						priceText.scale = Vector3.one * 0.7f;
  						buttonObjs[0].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_grey";
  						buttonObjs[0].GetComponent<BoxCollider>().enabled = false;
					}
  				});
  			}
  			break;
  			
  			case STORE_TYPE.REWARD:
  			{
  				if(Context.AdManager.IsPossibleToShowVideo()) {
  					Context.AdManager.ShowVideo("videoReward", success => {
  						// This runs whether or not the video succeeded. It calls
  						// SkipInterstitial(30) first, grants one hint only on success, and then
  						// refreshes the button for the next video's availability.
  						Context.AdManager.SkipInterstitial(30.0f);
  						if(success) {
  							DataContainer<Data.Root>.Data.gameData.record.hintCount++;
          					DataContainer<Data.Root>.Data.gameData.SaveContext();
          					
							Scene.ShowPopup("CommonPopup", "RewardHintPopup");
  						}
  						
  						if(Context.AdManager.IsPossibleToShowVideo()) {
  							rewardText.text = "Watch video\nget free hint";
  							buttonObjs[1].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_green";
  							buttonObjs[1].GetComponent<BoxCollider>().enabled = true;
  						}
  						else {
  							rewardText.text = "Please wait\na moment";
  							buttonObjs[1].GetComponent<tk2dSlicedSprite>().spriteName = "btn_square_grey";
  							buttonObjs[1].GetComponent<BoxCollider>().enabled = false;
  						}
  					});
  				}
  			}
  			break;
  		}
  	}
  	
  	private void Purchase(string _bundleName, Action<bool> _callback = null) {
		ShopItem item = Context.UncleBill.GetShopItemByID(_bundleName);
		
		Scene.Lock("Loading...");
		// The lock is released before the result is checked, so it also clears on failure. On
		// success, each reward of the shop item is added to the wallet, the wallet is saved, and
		// the purchase is logged.
		UncleBill.AskForBuy(item.GetPriceID(), item.consumable, success => {
			Scene.Unlock();
			if(success) {
				foreach(var reward in item.rewards) {
					Wallet.Gain(reward.itemId, reward.count, "iap");
					Wallet.Save();
				}
				
				DWATTHelper.logEvent("Buy_item", _bundleName);
			}
			
			if(_callback != null) _callback(success);
		});
  	}
}
