/*
 * Bootstraps the game from a singleton scene object. Awake picks data set A or B and reloads if
 * needed. It then shows terms to Korean-language devices that have not agreed, and starts the
 * platform, Facebook and Firebase token and message hooks. Start runs or stops ads by purchase
 * state, and unlocks package progress on first run or on a version change. It then turns off every
 * background and switches to MainScene, passing whether this is the first run. Later item changes
 * can stop ads, and pause and resume register or unregister alarms.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio;
using SeltaVex;
using Data;

//=======================================================
public class Director : SingletonMonoBehaviour<Director>
{
	[SerializeField] GameObject[] bgObjs;
	[SerializeField] GameObject quest;

	/// <summary>
	/// Static, so it outlives this object; PushTest hands each entry to ControlCenter and opens a
	/// popup for it.
	/// </summary>
	public static List<ControlCenter.Msg> msgReceive = new List<ControlCenter.Msg>();
	static bool sendTokenToAppsFlyer = false;

	//-----------------------------------------------------
	protected override void Awake()
	{
		// The data set is chosen before base.Awake runs, so the singleton setup sees the chosen
		// set.
		SetDataType();
		base.Awake();

		if( Application.systemLanguage == SystemLanguage.Korean && !BMTerms.IsTermsAgree() )
		{
			BMTerms.ShowTerms();
		}

		Platform.Init();
		if (Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.ActivateApp ();
		} else {
			Facebook.Unity.FB.Init (() => {
				// Signal an app activation App Event
				Facebook.Unity.FB.ActivateApp ();
			});
		}

		// The handler is static and is removed again in OnApplicationQuit before the Firebase app
		// is disposed.
		Firebase.Messaging.FirebaseMessaging.TokenReceived += OnFIRTokenReceived;

		// Assigned with =, so it replaces any handler ControlCenter held before.
		ControlCenter.OnMessageArrived = OnMessageArrived;
		Scene.EnableAndroidEscapeEvent = true;

		Input.multiTouchEnabled = false;

		quest.SetActive(true);
	}

	//-----------------------------------------------------
	void SetDataType()
	{
		// A is the default postfix; only a B choice needs a further postfix change and Reload.
		DataContainer<Root>.SetPostfix("A");

		// This check reads the A data, so first-run detection always uses the default set. On
		// first run, an index from 0 to 1 picks the letter, which is saved under the dataSet pref
		// for later launches.
		if( DataContainer<Root>.Data.gameData.record.lastUpdateVersion == "Installed" )
		{
			int idx = BMTool.GetUniqueIndex(2);
			string dataType = (idx == 0) ? "A" : "B";
			PlayerPrefs.SetString("dataSet", dataType);

			if( dataType.Equals("B") )
			{
				DataContainer<Root>.SetPostfix(dataType);
				DataContainer<Root>.Reload();
			}
		}
		else
		{
			// "none" means no choice was ever stored, so the game stays on A.
			if( !PlayerPrefs.GetString("dataSet","none").Equals("none") )
			{
				string dataType = PlayerPrefs.GetString("dataSet");
				if( dataType.Equals("B") )
				{
					DataContainer<Root>.SetPostfix(dataType);
					DataContainer<Root>.Reload();
				}
			}
		}
	}

	//-----------------------------------------------------
	void Start()
	{
		Wallet.itemChangedCallback += OnMsgItemChange;

		// Ads run unless the purchase flag is set; OnMsgItemChange can stop them later but never
		// restarts them.
		if( !PriveLio.Store.UncleBill.IsRich )
		{
			Context.AdManager.Run();
		}
		else
		{
			Context.AdManager.Stop();
		}

		bool firstRun = false;
		if( DataContainer<Root>.Data.gameData.record.lastUpdateVersion == "Installed" )
		{
			firstRun = true;
			InitializePackages();			
		}
		else if( !DataContainer<Root>.Data.gameData.record.lastUpdateVersion.Equals(Application.version) )
		{
			DataContainer<Root>.Data.gameData.record.lastUpdateVersion = Application.version;
			DataContainer<Root>.Data.gameData.SaveContext();

			UpdatePackages();
		}
		
		SetGameBG();

		Scene.ChangeTo("MainScene", firstRun);
	}

	/// <summary>
	/// The new device token is logged, sent as a devicetoken event, and passed to AppsFlyer as the
	/// uninstall-tracking token.
	/// </summary>
	private static void OnFIRTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs args) {
		PriveLio.Diagnostics.Debugger.Log("devicetoken:" + args.Token);
		DWATTHelper.logEvent("devicetoken", new[]{ args.Token });
		AppsFlyer.updateServerUninstallToken(args.Token);
	}
	
	private void OnMessageArrived(ControlCenter.Msg msg){
		if( msg != null )
		{
			Debug.Log("arrived msg");
			// Only "hint" messages do anything, and the hint is granted in the popup's callback
			// rather than when the message arrives.
			if( msg.item.Equals("hint") )
			{
				Scene.ShowPopup("CommonPopup", "RewardHintPopup", (object _param) =>
				    {
						DataContainer<Root>.Data.gameData.record.hintCount++;
						DataContainer<Root>.Data.gameData.SaveContext();
					});
			}
		}
	}

	//-----------------------------------------------------
	void OnMsgItemChange(InventoryItem item, int count)
	{
		// Every inventory change rechecks the purchase flag, so a purchase that sets it stops ads
		// immediately.
		if( PriveLio.Store.UncleBill.IsRich )
		{
			Context.AdManager.Stop();
		}
	}

	//-----------------------------------------------------
	void OnApplicationPause(bool isPause)
	{
		// Alarms are registered while paused and removed on resume.
		if( isPause ) Utility.AlarmRegister();
		else Utility.AlarmUnregister();
	}

	//-----------------------------------------------------
	void OnApplicationQuit()
	{
		Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnFIRTokenReceived;
		Firebase.FirebaseApp.DefaultInstance.Dispose();
	}

	//-----------------------------------------------------
	void InitializePackages()
	{
		// First run opens package 0, then the first level of every package, and gives skin 0 state
		// 2. Each record is saved right after its change, and packageData must not be empty.
		DataContainer<Root>.Data.packageData[0].record.isOpened = true;
		DataContainer<Root>.Data.packageData[0].SaveContext();

		for( int i=0;i<DataContainer<Root>.Data.packageData.Length; i++ )
		{
			DataContainer<Root>.Data.packageData[i].levels[0].record.isOpened = true;
			DataContainer<Root>.Data.packageData[i].levels[0].SaveContext();
		}

		DataContainer<Root>.Data.skinData[0].record.state = 2;
		DataContainer<Root>.Data.skinData[0].SaveContext();
	}

	//-----------------------------------------------------
	void UpdatePackages()
	{
		// Starts at 1 because each package looks back at the one before it. Example: package 1 is
		// closed and package 0's last level has 2 stars, so package 0 is marked cleared and
		// package 1 opens. In the same pass package 2 checks package 1, so a chain of starred last
		// levels unlocks in one call.
		for( int i=1;i<DataContainer<Root>.Data.packageData.Length; i++ )
		{
			DataContainer<Root>.Data.packageData[i].levels[0].record.isOpened = true;
			DataContainer<Root>.Data.packageData[i].levels[0].SaveContext();

			if( !DataContainer<Root>.Data.packageData[i].record.isOpened )
			{
				if( DataContainer<Root>.Data.packageData[i-1].levels[ DataContainer<Root>.Data.packageData[i-1].levels.Length-1 ].record.earnedStar > 0 )
				{
					DataContainer<Root>.Data.packageData[i-1].record.isCleared = true;
					DataContainer<Root>.Data.packageData[i-1].SaveContext();

					DataContainer<Root>.Data.packageData[i].record.isOpened = true;
					DataContainer<Root>.Data.packageData[i].SaveContext();	
				}
			}
		}
	}

	//-----------------------------------------------------
	public void SetGameBG(int _packageNum = -1)
	{
		for( int i=0;i<bgObjs.Length;i++ )
		{
			// C# % keeps the sign, so the default -1 gives -1 and turns every background off.
			// Package 7 gives 2 and shows only bgObjs[2].
			bgObjs[i].SetActive(i == _packageNum%5);
		}
	}
	
	//-----------------------------------------------------
	public void OpenDailyPopup()
	{
		// daily item part
		if( DataContainer<Root>.Data.gameData.record.dailyItemIndex < Utility.dailyItemCount )
		{
			// The check compares the stored string with today's date from
			// DateTime.Today.ToString(). It only runs while a daily item is left.
			bool enableDailyItem = !PlayerPrefs.GetString("LastDailyPopupTime", "none").Equals(System.DateTime.Today.ToString());
			if( enableDailyItem )
			{
				// The popup only appears when the stored date differs; this method does not write
				// LastDailyPopupTime.
				Scene.ShowPopup("DailyPopup");
			}
		}
	}

	//-----------------------------------------------------
	public void PushTest()
	{
		if( msgReceive != null && msgReceive.Count>0 )
		{
			// Each stored message is passed to UseMessage and opens its own reward popup, so n
			// messages open n popups.
			for( int i=0;i<msgReceive.Count;i++ )
			{
				ControlCenter.UseMessage(msgReceive[i]);
				Scene.ShowPopup("CommonPopup", "RewardHintPopup");
			}
		}
	}
}
