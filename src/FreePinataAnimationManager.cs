/*
 * Forwards a state change to its PinataFreeV2 by calling SetIsDisableInput; Start and Update are
 * empty.
 */
using UnityEngine;

public class FreePinataAnimationManager : MonoBehaviour {
	
	public PinataFreeV2 pinataFreeV2;
	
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

	public void ChangeState() {
		pinataFreeV2.SetIsDisableInput();
	}
}
