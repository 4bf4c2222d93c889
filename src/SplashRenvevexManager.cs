using UnityEngine;
using System.Collections;

/// <summary>
/// Second splash screen; after two seconds it fades to the start scene.
/// </summary>
public class SplashRenvevexManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(NextScene());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator NextScene(){
		yield return new WaitForSeconds (2);
		FadeManager.Instance.LoadLevel("Start",0.5f);
	}
}
