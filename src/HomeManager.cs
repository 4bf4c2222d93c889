/*
 * Drives the game-selection screen. Start logs the screen view and fills in the version text. The
 * game buttons log a Game analytics event naming their game, and every button fades to its scene
 * over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
	public GoogleAnalyticsV3 ga;
	public Text verText;

	// Use this for initialization
	void Start ()
	{
		ga.LogScreen ("Game Selection Screen");

		verText.text = CommonManager.GetAppVer ();

		// The version text is only made visible in debug builds; other builds keep its active
		// state as set in the scene.
		if (Debug.isDebugBuild) {
			verText.gameObject.SetActive (true);	
		}

	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void PinataPartyButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory("Game")
			.SetEventAction("Pinata")
			);

		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Pinata", 0.5f);
	}

	public void YourSoundButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory("Game")
			.SetEventAction("Sounds")
			);

		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Recorder", 0.5f);
	}

	public void NumbersButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory("Game")
			.SetEventAction("Numbers")
			);

		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Numbers", 0.5f);
	}

	public void DanceTimeButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory("Game")
			.SetEventAction("Dance")
			);

		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Dance", 0.5f);
	}

	public void SettingsButtonClick()
	{
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Settings", 0.5f);
	}

	public void BackButtonClick()
	{
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Start", 0.5f);
	}

	public void AboutMoffButtonClick()
	{
		// Home is recorded as the previous scene before the about screen loads, as the
		// band-question screen does with its own name.
		CommonManager.SetPreviousSceneName ("Home");
		
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("AboutRenvevex", 0.5f);
	}
}
