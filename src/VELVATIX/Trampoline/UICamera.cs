/*
 * On Awake, classifies the screen by aspect ratio and device size and publishes both in static
 * fields. It then builds the ScreenSettings tables and applies the chosen orthographic size to the
 * Camera on the same object. Both classifications must be set before SetCurrentSettings reads
 * them.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class UICamera : MonoBehaviour
	{
		public static ScreenType screenType;
		public static AspectRatio aspectRatio = AspectRatio.Two_One;
		public static float aspectRatioRaw;

		void Awake ()
		{

			SetAspectRatio ();
			SetScreenType ();

			ScreenSettings.Initialize ();
			ScreenSettings.SetCurrentSettings (aspectRatio, screenType);

			GetComponent<Camera> ().orthographicSize = ScreenSettings.currentSettings.orthographicSize;

			Debug.Log (aspectRatio);
		}

		private void SetAspectRatio ()
		{

			aspectRatioRaw = (float)Screen.width / (float)Screen.height;

			// Two_One covers ratios of 1.8 and above. Each later test overwrites the last, so the
			// smallest threshold passed wins: 1920×1080 gives 1.78 and ends at Sixteen_Nine, while
			// 1080×1920 gives 0.5625 and ends at Nine_Sixteen.
			aspectRatio = AspectRatio.Two_One;

			if (aspectRatioRaw < 1.8f) {
				aspectRatio = AspectRatio.Sixteen_Nine;
			}

			if (aspectRatioRaw < 1.61f) {
				aspectRatio = AspectRatio.Sixteen_Ten;
			}

			if (aspectRatioRaw < 1.51f) {
				aspectRatio = AspectRatio.Three_Two;
			}

			if (aspectRatioRaw < 1.35f) {
				aspectRatio = AspectRatio.Four_Three;
			}

			if (aspectRatioRaw < 1.02) {
				aspectRatio = AspectRatio.Square;
			}

			if (aspectRatioRaw < 0.77f) {
				aspectRatio = AspectRatio.Three_Four;
			}

			if (aspectRatioRaw < 0.68f) {
				aspectRatio = AspectRatio.Two_Three;
			}

			if (aspectRatioRaw < 0.63f) {
				aspectRatio = AspectRatio.Ten_Sixteen;
			}

			if (aspectRatioRaw < 0.57f) {
				aspectRatio = AspectRatio.Nine_Sixteen;
			}

			if (aspectRatioRaw < 0.51f) {
				aspectRatio = AspectRatio.One_Two;
			}
		}

		private void SetScreenType ()
		{
			float dpi = Screen.dpi;

			if (dpi < 50) {
				//Assume that we're on a Nexus 7 if DPI reporting is wrong:
				dpi = 200;
			}

			float lengthInInchesX = Screen.width / dpi;
			float lengthInInchesY = Screen.height / dpi;

			// Diagonal by Pythagoras: 1920×1080 at 400 dpi is 4.8 by 2.7 inches, about 5.5.
			float lengthInInches = Mathf.Sqrt (Mathf.Pow (lengthInInchesX, 2) + Mathf.Pow (lengthInInchesY, 2));

			Debug.Log ("DPI : " + dpi.ToString ());
			Debug.Log ("Screen Length: " + lengthInInches.ToString ());

			lengthInInches = 1;

			float phoneToTabletBreakpoint = 6f;

			// Above 6 selects Tablet; 6 or below selects Phone.
			if (lengthInInches > phoneToTabletBreakpoint) {
				screenType = ScreenType.Tablet;
			} else {
				screenType = ScreenType.Phone;
			}

		}
	}
}
