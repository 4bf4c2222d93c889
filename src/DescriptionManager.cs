/*
 * Plays a spoken description chosen by the input mode and hides itself when the audio ends or when
 * EndDescription is called. StartDescription picks the Renvevex clip if CommonManager reports
 * Renvevex in use, otherwise the touch clip, plays it, and starts a coroutine that polls until
 * playback stops.
 */
using UnityEngine;
using System.Collections;

public class DescriptionManager : MonoBehaviour {
	public AudioClip descriptionRenvevexAudioClip;
	public AudioClip descriptionTouchAudioClip;

	/// <summary>
	/// Holds the running coroutine so EndDescription can stop that exact run; it stays null until
	/// StartDescription runs.
	/// </summary>
	IEnumerator finishDescription;

	//==================================================================================================
	// Use this for initialization.
	//==================================================================================================
	void Start () {
		
	}
	
	//==================================================================================================
	// Update is called once per frame.
	//==================================================================================================
	void Update () {
		
	}
	
	//==================================================================================================
	// 説明の開始.
	//==================================================================================================
	public void StartDescription(){
		// MOFFモードかタッチモードか判定後説明開始
		if (CommonManager.GetUsingRenvevex()) {
			GetComponent<AudioSource>().clip = descriptionRenvevexAudioClip;
		} else {
			GetComponent<AudioSource>().clip = descriptionTouchAudioClip;
		}

		GetComponent<AudioSource>().Play ();

		// 説明終了コルーチンの開始
		finishDescription = FinishDescription ();
		// StopCoroutine needs this same IEnumerator instance to stop this run, which is why it is
		// kept in the field.
		StartCoroutine (finishDescription);
	}
	
	//==================================================================================================
	// 説明の終了.
	//==================================================================================================
	public void EndDescription(){
		// 説明終了コルーチンの終了
		if (finishDescription != null) {
			// When reached from FinishDescription itself, this stops the coroutine that is making
			// the call before the object is hidden.
			StopCoroutine (finishDescription);
		}

		// Deactivating the object also stops its AudioSource, so an early end cuts the speech off.
		gameObject.SetActive(false);
	}

	//==================================================================================================
	// 説明の終了確認コルーチン
	//==================================================================================================
	IEnumerator FinishDescription(){
		while (GetComponent<AudioSource>().isPlaying) {
			yield return null;
		}

		EndDescription ();
	}
}
