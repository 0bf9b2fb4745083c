/*
 * Leaves full screen and shows the GDPR prompt when it is needed; any answer proceeds. It then
 * loads the Main scene behind an activity indicator.
 */
using UnityEngine;
using System.Collections;

public class LogoSceneHandler : MonoBehaviour {
	private void Awake() {
		Screen.fullScreen = false;
	}
	
	private void Start() {
		if(BMGDPR.IsEU() && !PriveLio.Platform.IsGDPRAgreed) {
			BMGDPR.ShowGDPR(null, (bool result) => {
				StartCoroutine(LoadMainScene());
			});
		}
		else StartCoroutine(LoadMainScene());
	}
	
	private IEnumerator LoadMainScene() {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		AsyncOperation async = Application.LoadLevelAsync("Main");
		// With activation held back, Unity stops progress at 0.9 once loading is done. The loop
		// waits for that point and then lets the scene activate.
		async.allowSceneActivation = false;

		while(async.progress < 0.9f) {
			yield return null;
		}

		async.allowSceneActivation = true;
	}
}
