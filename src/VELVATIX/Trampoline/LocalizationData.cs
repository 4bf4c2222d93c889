/*
 * Holds the visitor's location and station list, filled in by JSONToData, plus flags that
 * LocalizationDataDownloader and SplashScreen poll to order the logo download and the title-screen
 * load.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class LocalizationData : MonoBehaviour
	{
		public bool hasFinishedPopulatingData;
		public bool hasDownloadedStationTexture;
		public string country;
		public string state;
		public string zipcode;
		public List<StationInfo> stations;

		public GameObject stationLogoObject;

		[System.Serializable]
		public class StationInfo
		{
			public string callLetters;
			public string imageURL;
		}
	}
}
