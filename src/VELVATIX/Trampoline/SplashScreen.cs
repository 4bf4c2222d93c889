/*
 * Starts the localization download, then loads the title-screen scene once 1.5 seconds have
 * passed. If the station logo has arrived by then, both logos first animate to side-by-side
 * (landscape) or stacked (portrait) targets computed in Start; otherwise the screen simply fades
 * and the scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class SplashScreen : MonoBehaviour
	{
		public ScreenFade screenFade;

		public LocalizationDataDownloader localizationDataDownloader;
		public LocalizationData localizationData;

		public GameObject velvatixLogo;
		public GameObject stationLogo;

		private bool hasStartedLoadingTitleScreen;
		private float timeToForceTitleScreenLoad = 1.5f; //sec

		private Vector3 velvatixLogoTarget = Vector3.zero;
		private Vector3 stationLogoTarget = Vector3.zero;

		private Vector3 velvatixTargetScale = Vector3.one;
		private Vector3 stationTargetScale = Vector3.one;

		private void Start()
		{
			localizationDataDownloader.StartDownloadingLocalizationJSON();
			stationLogo.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);

			float aspectRatio = (float)Screen.width / (float)Screen.height;

			velvatixLogoTarget = velvatixLogo.transform.position;
			stationLogoTarget = stationLogo.transform.position;

			// In landscape the offset and scale grow with the aspect ratio. At 1.5 the logos move
			// to x = -384 and 384, the main logo's target scale is 0.75 and the station logo's is
			// 0.6375.
			if(aspectRatio >= 1.0f)
			{
				float velvatixLogoOffset = 256 * aspectRatio;
				float velvatixLogoScale = aspectRatio * 0.5f;

				velvatixLogoTarget.x = -velvatixLogoOffset;
				stationLogoTarget.x = velvatixLogoOffset;

				velvatixTargetScale = new Vector3(velvatixLogoScale, velvatixLogoScale, velvatixLogoScale);
				stationTargetScale = velvatixTargetScale * 0.85f;	//Make smaller than the velvatix logo

			}
			else
			{
				// In portrait at aspect 0.75, targetLogoScale is 0.75 and is applied at once; the
				// tween target is then capped at 0.5, with the station logo at 0.425.
				float height = 1024 * aspectRatio;
				float baseHeight = 1024;
				float targetLogoScale = height / baseHeight;

				velvatixLogo.transform.localScale = new Vector3(targetLogoScale, targetLogoScale, targetLogoScale);
				velvatixLogoTarget.y = 175;
				stationLogoTarget.y = -256; //negative on y axis flips the station logo

				if(targetLogoScale > 0.5f)
				{
					targetLogoScale = 0.5f;
				}

				velvatixTargetScale = new Vector3(targetLogoScale, targetLogoScale, targetLogoScale);
				stationTargetScale = velvatixTargetScale * 0.85f;	//Make smaller than the velvatix logo
			}


		}

		private void Update()
		{
			timeToForceTitleScreenLoad -= Time.deltaTime;

			// The choice is made only once, so a logo that arrives after the timer runs out is not
			// shown.
			if(!hasStartedLoadingTitleScreen && timeToForceTitleScreenLoad < 0)
			{
				if(localizationData.hasDownloadedStationTexture)
				{
					StartCoroutine(LoadTitleScreenWithLocalization());
				}
				else
				{
					StartCoroutine(LoadTitleScreenWithoutLocalization());
				}
			}
		}

		private IEnumerator LoadTitleScreenWithLocalization()
		{
			// StartCoroutine runs the coroutine synchronously up to its first yield, so setting
			// the flag here stops Update from starting a second coroutine on the next frame.
			hasStartedLoadingTitleScreen = true;

			float moveTime = 1.0f;
			string easeType = "easeinoutquad";
			
			//Resize Logos
			iTween.MoveTo(velvatixLogo, iTween.Hash("position", velvatixLogoTarget, "time", moveTime, "easetype", easeType));
			iTween.MoveTo(stationLogo, iTween.Hash("position", stationLogoTarget, "time", moveTime, "easetype", easeType));
			
			iTween.ScaleTo(velvatixLogo, iTween.Hash("scale", velvatixTargetScale, "time", moveTime, "easetype", easeType));
			iTween.ScaleTo(stationLogo, iTween.Hash("scale", stationTargetScale, "time", moveTime, "easetype", easeType));
			
			// Waits 3 seconds after starting the 1-second tweens, so the logos rest on screen
			// before the 2-second fade.
			yield return new WaitForSeconds(3);

			screenFade.fadeDirection = ScreenFade.FadeDirection.In;
			
			yield return new WaitForSeconds(2);
			
			Application.LoadLevel("title-screen");
		}

		private IEnumerator LoadTitleScreenWithoutLocalization()
		{
			hasStartedLoadingTitleScreen = true;

			screenFade.fadeDirection = ScreenFade.FadeDirection.In;

			yield return new WaitForSeconds(2);

			Application.LoadLevel("title-screen");
		}
	}
}
