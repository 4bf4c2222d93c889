using UnityEngine;

namespace VELVATIX.Trampoline {
	/// <summary>
	/// Full-screen overlay drawn through the immediate-mode GUI. Alpha moves by fadeDirection ×
	/// fadeSpeed per second and is held between 0 and 1.
	/// </summary>
	public class ScreenFade : MonoBehaviour {
		private float alpha = 1.0f;
		private float fadeSpeed = 0.5f;
		/// <summary>
		/// A very negative depth puts the overlay above the other OnGUI drawing.
		/// </summary>
		private int drawDepth = -1000;
		public int fadeDirection = -1;

		/// <summary>
		/// Values for fadeDirection: In covers the screen.
		/// </summary>
		public static class FadeDirection {
			public const int In = 1;
		}
		public Texture2D fadeTexture;
		public bool startClear = false;

		void Awake () {
			//If startClear is true, clear the screen on awake
			if( startClear ) {
				alpha = 0.0f;
				fadeDirection = -1;
			}
		}
		
		void OnGUI(){
			// OnGUI can run more than once per frame, once for each GUI event, so the fade may
			// advance faster than fadeSpeed alone suggests.
			alpha += fadeDirection * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.depth = drawDepth;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}
}
