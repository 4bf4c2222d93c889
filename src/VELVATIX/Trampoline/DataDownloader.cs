/*
 * Downloads the more-apps JSON on Start with Unity's WWW and hands the response text to jsonToData
 * for parsing. Each request runs in a coroutine that yields on its WWW until it finishes. It then
 * either logs and parses the text or logs the error. The localization request follows the same
 * pattern, with its own WWW field and parser method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class DataDownloader : MonoBehaviour
	{

		public JSONToData jsonToData;

		private WWW moreAppsWWW;
		private WWW localizationWWW;


		bool useCacheBusting = true;

		void Start ()
		{
			StartDownloadingMoreAppsJSON ();
		}

		private void StartDownloadingMoreAppsJSON ()
		{
			string jsonURL = @"http://stage.content-host.example/trampoline/test.json";

			if (useCacheBusting) {
				// Adds a random query value from 0 to 9,999,999 so caches treat each request as
				// new.
				jsonURL += "?cachebust=" + Random.Range (0, 10000000).ToString ();
			}

			moreAppsWWW = new WWW (jsonURL);
			StartCoroutine (WaitForMoreAppsJSON ());
		}

		private IEnumerator WaitForMoreAppsJSON ()
		{
			yield return moreAppsWWW;

			// A null or empty error means success, and only then is the text parsed.
			if (string.IsNullOrEmpty (moreAppsWWW.error)) {
				Debug.Log (moreAppsWWW.text);
				jsonToData.CreateMoreAppsDataFromJSONString (moreAppsWWW.text);
			} else {
				Debug.LogError (moreAppsWWW.error);
			}
		}


		private void StartDownloadingLocalizationJSON ()
		{
			string jsonURL = @"http://localization.services.example/localize/auto/";
			localizationWWW = new WWW (jsonURL);
			StartCoroutine (WaitForLocalizationJSON ());
		}

		private IEnumerator WaitForLocalizationJSON ()
		{
			yield return localizationWWW;

			if (string.IsNullOrEmpty (localizationWWW.error)) {
				Debug.Log (localizationWWW.text);
				jsonToData.CreateLocalizationDataFromJSONString (localizationWWW.text);
			} else {
				Debug.LogError (localizationWWW.error);
			}
		}
	}
}
