/*
 * Requests the localization JSON, hands the text to JSONToData, then polls in Update until the
 * data is populated and, if any station exists, downloads the first station's logo onto
 * stationLogoObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class LocalizationDataDownloader : MonoBehaviour
	{
		public JSONToData jsonToData;
		public LocalizationData localizationData;

		public GameObject stationLogoObject;

		private WWW www;
		private WWW textureWWW;

		private bool hasStartedDownloadingStationTexture;

		public void StartDownloadingLocalizationJSON () 
		{
			string url = "http://localization.broadcaster.example/localize/auto/";
			www = new WWW(url);

			StartCoroutine(WaitForLocalizationJSON());
		}

		private IEnumerator WaitForLocalizationJSON()
		{
			// Yielding the WWW suspends the coroutine until the request completes or fails.
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				//JSON Downloaded
				Debug.Log(www.text);        
				jsonToData.CreateLocalizationDataFromJSONString(www.text);
			}
			else
			{
				Debug.LogError(www.error);
			}
		}

		private IEnumerator DownloadStationTexture()
		{
			// Only the first station's logo is fetched; Update starts this coroutine only when the
			// list is non-empty.
			textureWWW = new WWW(localizationData.stations[0].imageURL);
			yield return textureWWW;
			if (string.IsNullOrEmpty(textureWWW.error))
			{
				Texture2D downloadedTexture = textureWWW.texture;
				downloadedTexture.filterMode = FilterMode.Bilinear;
				stationLogoObject.GetComponent<Renderer>().material.mainTexture = downloadedTexture;
				localizationData.hasDownloadedStationTexture = true;
			}
			else
			{
				Debug.LogError (textureWWW.error);
			}
		}

		private void Update()
		{
			// The flag makes this fire once; if the list is empty, no download starts and none is
			// retried.
			if(!hasStartedDownloadingStationTexture && localizationData.hasFinishedPopulatingData)
			{
				hasStartedDownloadingStationTexture = true;
				if(localizationData.stations.Count > 0)
				{
					StartCoroutine(DownloadStationTexture());
				}
			}
		}
	}
}
