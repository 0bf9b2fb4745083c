/*
 * Runs the level-select screen for one package. It takes the package from an int parameter or from
 * the saved record, lays out one pooled LevelItem per level, and scrolls the row toward the
 * last-played level. Picking a different package resets the saved level to 0 and shows the row
 * from its start. Leaving the scene hands every child of levelItemRoot back to the pool.
 */
using UnityEngine;

public class LevelSceneHandler : MonoBehaviour, IGameScene {
	[SerializeField]
	private Camera cam;
	[SerializeField]
	private GameObject curtain;
	[SerializeField]
	private Transform levelItemRoot;
	[SerializeField]
	private tk2dTextMesh stageTileText;
	
	private int packageNum;
	private int prevPackageNum = -1;

	public void DoDataExchange() {}

	public void OnEnterScene (object param) {
		if(!BMSoundHelper.IsPlaying("BGM_Levelscene"))
			BMSoundHelper.PlayBGM("BGM_Levelscene", 0, true, true);

		// prevPackageNum is reloaded from the record on every entry, so its -1 initializer matters
		// only before the first entry.
		prevPackageNum = DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum;

		if(param != null && param is int) {
			packageNum = (int)param;
			Director.Instance.SetGameBG(packageNum);
			// For a different package than last time, the package is recorded, the level index is
			// reset to 0 and both are saved before any items are built.
			if(packageNum != prevPackageNum) {
				prevPackageNum = packageNum;
				DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum = packageNum;
				DataContainer<Data.Root>.Data.gameData.record.lastPlayedLevelIndex = 0;
				DataContainer<Data.Root>.Data.gameData.SaveContext();
				
				levelItemRoot.transform.localPosition = Vector3.zero;
			}
			else 
				SortLevelItem();
		}
		else {
			packageNum = DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum;
			SortLevelItem();
		}
		
		Director.Instance.SetGameBG(DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum);
		stageTileText.text = DataContainer<Data.Root>.Data.packageData[packageNum].display;
		CreateLevelItem();
		
		Director.Instance.OpenDailyPopup();
	}
	
	public void OnLeaveScene () {
		DestroyLevelItem();
	}
	
	private void OnEscape() {
		ButtonAction("back");
	}

	private void OnButton(tk2dUIItem _button) {
		ButtonAction(_button.name);
	}
			  
	private void ButtonAction(string _buttonName) {
		BMSoundHelper.Play("UIclick");
		
		switch(_buttonName) {
			case "back" :
			Scene.ChangeTo("PackageScene");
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
	
	private void CreateLevelItem() {
		for(int i=0; i<DataContainer<Data.Root>.Data.packageData[packageNum].levels.Length; i++) {
			LevelItem item = BMPool.GetItem("LevelItem", levelItemRoot).GetComponent<LevelItem>();
			// Items are spaced 10 units apart from x = -12, so level 0 sits at -12 and level 3 at
			// 18.
			item.transform.localPosition = new Vector3(-12 + 10 * i, -2, -1);
			item.Set(packageNum, i);
		}
	}
	
	/// <summary>
	/// Maps the saved level index to a row offset. Below 3 there is no scroll, above 16 the offset
	/// is fixed at -166, and otherwise it is -18 - 10*(index-3); for example, index 5 gives -38.
	/// </summary>
	private void SortLevelItem() {
		int lastIndex = DataContainer<Data.Root>.Data.gameData.record.lastPlayedLevelIndex;
		if(lastIndex < 3)
			levelItemRoot.transform.localPosition = Vector3.zero;
		else if(lastIndex > 16)
			levelItemRoot.transform.localPosition = Vector3.right * - 166;
		else
			levelItemRoot.transform.localPosition = new Vector3(-18 - 10 * (lastIndex - 3), 0, 0);
	}

	private void DestroyLevelItem() {
		for(int i=0; i<levelItemRoot.childCount; i++) {
			BMPool.Abandon(levelItemRoot.GetChild(i).gameObject);
		}
	}
}
