/*
 * Logs a screen view to analytics when this screen starts. Its back button fades back to whatever
 * scene name CommonManager last recorded as the previous scene.
 */
using UnityEngine;

public class AboutRenvevexManager : MonoBehaviour {

	public GoogleAnalyticsV3 ga;

	//===============================================================================
	// Use this for initialization
	//===============================================================================
	void Start () {
		// Google Analytics(スクリーン)
		ga.LogScreen("About Renvevex Screen");
	}

	//===============================================================================
	// Update is called once per frame
	//===============================================================================
	void Update () {
	}

	//==================================================================================================
	// MOFF紹介シーンから直前のシーンに戻る
	//==================================================================================================
	public void BackButtonClick(){
		// Holds whatever was last passed to CommonManager.SetPreviousSceneName, and is null if
		// nothing set it before this screen opened.
		string beforeMenuSceneName = CommonManager.GetPreviousSceneName();

		var manager = SingletonMonoBehaviour<FadeManager>.Instance;
		// Fades out for half a second, loads the scene, then fades in for half a second, all run
		// by the persistent FadeManager.
		manager.LoadLevel(beforeMenuSceneName, 0.5f);
	}
}
