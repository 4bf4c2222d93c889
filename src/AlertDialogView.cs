/*
 * Dialog component whose OK button hides the dialog's own GameObject; Start and Update do nothing,
 * and showing the dialog again depends on something reactivating the object.
 */
using UnityEngine;

public class AlertDialogView : MonoBehaviour {

	//===============================================================================
	// Use this for initialization.
	//===============================================================================
	void Start () {
	
	}
	
	//===============================================================================
	// Update is called once per frame.
	//===============================================================================
	void Update () {
	
	}

	//==================================================================================================
	// OKボタンクリック
	//==================================================================================================
	public void OkButtonClick(){
		// Deactivating rather than destroying keeps the dialog in the scene, so SetActive(true)
		// can show it again.
		gameObject.SetActive(false);
	}
}
