using UnityEngine;
using System.Collections;

/// <summary>
/// First splash screen; after two seconds it fades to the second splash.
/// </summary>
public class SplashVELVATIXManger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(NextScene());
	}
	
	// Update is called once per frame
	void Update () {

	}

	IEnumerator NextScene(){
		yield return new WaitForSeconds (2);
		FadeManager.Instance.LoadLevel("Splash_Renvevex",0.5f);
	}
}
