/*
 * Plays a demo narration and closes itself when it ends. StartDemo plays the first clip and starts
 * EndVocal, which waits for that clip, plays the optional second clip and waits again, then pauses
 * one second and deactivates the object. The skip button deactivates it at once, and Start stops
 * the attached movie clip if its object is active.
 */
using UnityEngine;
using System.Collections;

public class DemoView : MonoBehaviour {
	public GameObject demoAnimation;
	public AudioClip demoAudioClip;
	public AudioClip demoAudioClip2;

	//===============================================================================
	// Use this for initialization.
	//===============================================================================
	void Start () {
		// stop is called only when the animation object is active; an inactive one is left
		// untouched.
		if (demoAnimation.GetComponent<MovieClipBehaviour>().gameObject.activeSelf) {
			demoAnimation.GetComponent<MovieClipBehaviour>().movieClip.stop ();
		}
	}
	
	//===============================================================================
	// Update is called once per frame.
	//===============================================================================
	void Update () {
	
	}

	//==================================================================================================
	// デモスタート時呼び出し
	//==================================================================================================
	public void StartDemo(){
		GetComponent<AudioSource>().clip = demoAudioClip;
		GetComponent<AudioSource>().Play ();
		// The coroutine runs on this object, so deactivating it through EndDemo or the skip button
		// also ends the coroutine.
		StartCoroutine (EndVocal());
	}

	//==================================================================================================
	// デモ終了時呼び出し
	//==================================================================================================
	public void EndDemo(){
		gameObject.SetActive(false);
	}

	//==================================================================================================
	// スキップボタンクリック
	//==================================================================================================
	public void SkipButtonClick(){
		EndDemo();
	}
		
	
	//==================================================================================================
	// アニメーションの終了確認
	//==================================================================================================
	IEnumerator EndAnimation(){
		yield return new WaitForSeconds(5);
		EndDemo();
	}

	//==================================================================================================
	// 音声の終了確認
	//==================================================================================================
	IEnumerator EndVocal(){
		// Polls once per frame until the first clip stops playing.
		while (GetComponent<AudioSource>().isPlaying) {
			yield return null;
		}

		// With no second clip assigned, the view goes straight to the one-second pause.
		if(demoAudioClip2 != null){
			GetComponent<AudioSource>().clip = demoAudioClip2;
			GetComponent<AudioSource>().Play ();
			yield return null;
			
			while(GetComponent<AudioSource>().isPlaying){
				yield return null;
			}
		}
		
		
		yield return new WaitForSeconds(1);
		EndDemo();
	}
}
