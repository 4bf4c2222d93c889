using UnityEngine;

public class TimerPinataAnimationManager : MonoBehaviour {
	
	public PinataTimerV2 pinataTimerV2;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Same hookup as the free piñata manager, pointed at the timer piñata.
	/// </summary>
	public void ChangeState() {
		pinataTimerV2.SetIsDisableInput();
	}
}
