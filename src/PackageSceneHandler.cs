/*
 * Runs the package-select screen. On entry it keeps the menu music playing, may offer a rate
 * prompt, and sets the background for the last-played package. It then lays out one pooled
 * PackageItem per package and scrolls the row toward the last-played one. Leaving the scene
 * returns the items to the pool; the back key asks to quit, and named buttons open popups.
 */
using UnityEngine;
using System;
using PriveLio;
using PriveLio.Store;
using SeltaVex;

public class PackageSceneHandler : MonoBehaviour, IGameScene {
	[SerializeField]
	private Camera cam;
   	[SerializeField]
    private GameObject curtain;
   	[SerializeField]
    private Transform packageItemRoot;

	public void DoDataExchange() {}

	public void OnEnterScene(object param) {
		if(!BMSoundHelper.IsPlaying("BGM_Levelscene"))
			BMSoundHelper.PlayBGM("BGM_Levelscene", 0, true, true);

		// The rate prompt is considered only when the parameter is true and isRatePopup is still
		// false; isRatePopup is set once feedback or a rating is accepted. The stored RateTime
		// string must also differ from today's date. Today's date is written before the popup
		// opens, so the prompt appears at most once per day.
		if(param != null && param is bool && (bool)param) {
			if(!DataContainer<Data.Root>.Data.gameData.record.isRatePopup) {
				string date = PlayerPrefs.GetString("RateTime", "none");
				if(!date.Equals(DateTime.Today.ToString())) {
					PlayerPrefs.SetString("RateTime", DateTime.Today.ToString());
					OnRatePopup();
				}
			}
		}

		Director.Instance.SetGameBG(DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum);
		CreatePackageItem();
		SortPackageItem();
		Director.Instance.OpenDailyPopup();
	}
	
	public void OnLeaveScene () {
		DestroyPackageItem();
	}
	
	private void OnEscape() {
		ButtonAction("exit");
	}

	private void OnButton(tk2dUIItem _button) {
		ButtonAction(_button.name);
	}
			  
	private void ButtonAction(string _buttonName) {
		BMSoundHelper.Play("UIclick");
		
		switch(_buttonName) {
			case "exit" :
			Scene.ShowPopup("CommonPopup", "ExitPopup", (object _param) => {
				if((bool)_param) NativeInterface.ApplicationQuit();
			});
			break;
			
			case "quest" :
			Scene.ShowPopup("QuestPopup");
			break;
			
			case "shop" :
			Scene.ShowPopup("StorePopup");
			break;
			
			case "setting" :
			Scene.ShowPopup("SettingPopup");
			break;
		}
	}  
	
	private void CreatePackageItem() {
		for(int i=0; i<DataContainer<Data.Root>.Data.packageData.Length; i++) {
			PackageItem item = BMPool.GetItem("PackageItem", packageItemRoot).GetComponent<PackageItem>();
			item.transform.localPosition = new Vector3(-12 + 10 * i, -2, -1);
			item.Set(i);
		}
	}
	
	/// <summary>
	/// Scroll offset from the last-played package: below 2 there is none, within 2 of the last
	/// package it is a fixed -46, and otherwise it is -8 - 10*(n-2). For n = 4 that gives -28.
	/// </summary>
	private void SortPackageItem() {
		int lastIndex = DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum;
		if(lastIndex < 2)
			packageItemRoot.transform.localPosition = Vector3.zero;
		else if(lastIndex > DataContainer<Data.Root>.Data.packageData.Length-1-2)
			packageItemRoot.transform.localPosition = Vector3.right * -46;
		else
			packageItemRoot.transform.localPosition = Vector3.right * (-8 - 10 * (lastIndex-2));
	}

	private void DestroyPackageItem() {
		for(int i=0; i<packageItemRoot.childCount; i++) {
			BMPool.Abandon(packageItemRoot.GetChild(i).gameObject);
		}
	}

	
	private void OnRatePopup() {
		// RatePopup returns a string choice, and each choice opens a confirm popup. Only a true
		// answer there acts and sets isRatePopup, which stops the daily prompt.
		Scene.ShowPopup("CommonPopup", "RatePopup", (object _param) => {
			if(_param != null && _param is string) {
				switch(_param.ToString()) {
					case "Feedback" :
					Scene.ShowPopup("CommonPopup", "Feedback", (object _result) => {
						if((bool)_result) {
							Share.SendFeedback();
							DataContainer<Data.Root>.Data.gameData.record.isRatePopup = true;
							DataContainer<Data.Root>.Data.gameData.SaveContext();
						}
					});
					break;
						
					case "Rate" :
					Scene.ShowPopup("CommonPopup", "Rate", (object _result) => {
						if((bool)_result) {
							UncleBill.OpenStore(null, true);
							DataContainer<Data.Root>.Data.gameData.record.isRatePopup = true;
							DataContainer<Data.Root>.Data.gameData.SaveContext();
						}
					});
					break;
				}
			}
		});
	}
}
