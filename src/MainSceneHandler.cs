/*
 * Runs the title screen. On entry it keeps the menu music playing, fades the touch prompt in, and
 * starts a looping pulse on it. A touch ends the loop and, after 0.5 s, goes to PlayScene at
 * package 0, level 0 on first run. Otherwise it offers to resume a saved game or opens
 * PackageScene.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MainSceneHandler : MonoBehaviour, IGameScene {
	[SerializeField]
	private Camera cam;
	[SerializeField]
	private GameObject curtain;
	[SerializeField]
	private tk2dTextMesh touchScreen;
	[SerializeField]
	private tk2dTextMesh dataSet;
	
	private string dataType = string.Empty;
	
	private bool isFirstRun;
	private bool isTouched;

	public void DoDataExchange() {}

	public void OnEnterScene(object param) {
		// isFirstRun changes only for a bool parameter; any other parameter leaves its previous
		// value.
		if(param!=null && param is bool) isFirstRun = (bool)param;
		if(!BMSoundHelper.IsPlaying("BGM_Levelscene"))
			BMSoundHelper.PlayBGM("BGM_Levelscene", 0, true, true);

		SequenceParms parms = new SequenceParms();
		parms.OnStart(() => TouchAnimation());
		parms.OnComplete(() => {});
		
		Sequence seq = new Sequence(parms);
		// The fade starts 0.5 s into the sequence, while TouchAnimation begins at sequence start,
		// so the pulse and the fade overlap.
		seq.Insert(0.5f, HOTween.To(touchScreen, 0.5f, new TweenParms()
			.Prop("color", new Color(0.42f, 0.42f, 0.42f, 1))
			.Ease(EaseType.EaseInOutCubic)
		));
		seq.Play();
	}
	
	public void OnLeaveScene () {
	}
	
	private void TouchScreen() {
		BMSoundHelper.Play("UIclick");
		isTouched = true;
		
		if(isFirstRun) {
			Director.Instance.SetGameBG(0);
			DataContainer<Data.Root>.Data.gameData.record.lastUpdateVersion = Application.version;
          	DataContainer<Data.Root>.Data.gameData.SaveContext();
			StartCoroutine(LoadScene("PlayScene", new object[] {0, 0}));
		}
		else if(DataContainer<Data.Root>.Data.gameData.record.isPlaying) {
			// A true result resumes the saved package and level. A false result clears isPlaying
			// and saves, so the next touch goes straight to the package list.
			Scene.ShowPopup("CommonPopup", "ContinuePopup", (object _param) => {
				if((bool)_param) {
					int playedPackageNum = DataContainer<Data.Root>.Data.gameData.record.lastPlayedPackageNum;
					int playedLevelIndex = DataContainer<Data.Root>.Data.gameData.record.lastPlayedLevelIndex;
					Director.Instance.SetGameBG(playedPackageNum);
					StartCoroutine(LoadScene("PlayScene", new object[] {playedPackageNum, playedLevelIndex}));
				}
				else {
					DataContainer<Data.Root>.Data.gameData.record.isPlaying = false;
					DataContainer<Data.Root>.Data.gameData.SaveContext();
					StartCoroutine(LoadScene("PackageScene"));
				}
			});
		}
		else {
			StartCoroutine(LoadScene("PackageScene"));
		}
	}
	
	private IEnumerator LoadScene(string _sceneName, object[] _objs = null) {
		yield return new WaitForSeconds(0.5f);
		
		Scene.ChangeTo(_sceneName, _objs);
	}
	
	private void TouchAnimation() {
		SequenceParms parms = new SequenceParms();
		parms.OnStart(() => {});
		// Each one-second pulse scales up to 1.1 and back, then restarts itself until isTouched is
		// set. A touch therefore stops the loop only after the current cycle.
		parms.OnComplete(() => {if(!isTouched) TouchAnimation();});
		
		Sequence seq = new Sequence(parms);
		seq.Insert(0, HOTween.To(touchScreen.transform, 0.5f, new TweenParms()
			.Prop("localScale", Vector3.one * 1.1f)
			.Ease(EaseType.Linear)
		));
		seq.Insert(0.5f, HOTween.To(touchScreen.transform, 0.5f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.Linear)
		));
		seq.Play();
	}
}
