/*
 * Persistent singleton that changes scenes behind a black fade. LoadLevel starts a coroutine that
 * raises an alpha from 0 to 1 over the interval, loads the scene, then lowers it back to 0 over
 * the same interval. OnGUI draws a full-screen texture tinted black at that alpha while the fade
 * runs.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {
	Texture2D blackTexture;
	float fadeAlpha;
	bool isFading;

	public void Awake() {
		// A second FadeManager, such as one placed in a later scene, removes its own component, so
		// only the first instance survives scene loads.
		if (this != FadeManager.Instance) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);

		blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
		blackTexture.ReadPixels(new Rect(0, 0, 32, 32), 0, 0, false);
		blackTexture.SetPixel(0, 0, Color.white);
		blackTexture.Apply();
	}

	public void OnGUI() {
		if (!isFading) {
			return;
		}

		GUI.color = new Color(0.0f, 0.0f, 0.0f, fadeAlpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
	}

	public void LoadLevel(string scene, float interval) {
		StartCoroutine(TransScene (scene, interval));
	}

	private IEnumerator TransScene(string scene, float interval) {
		isFading = true;
		float time = 0.0f;
		while (time <= interval) {
			// Example with interval 0.5: at time 0.25 the alpha is 0.5, and the loop ends after
			// the first frame in which time passes 0.5.
			fadeAlpha = Mathf.Lerp(0.0f,1.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}

		// DontDestroyOnLoad keeps this object through the load, so the coroutine carries on into
		// the new scene and fades it in.
		Application.LoadLevel(scene);
		time = 0.0f;
		while (time <= interval) {
			fadeAlpha = Mathf.Lerp(1.0f,0.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		isFading = false;
	}
}
