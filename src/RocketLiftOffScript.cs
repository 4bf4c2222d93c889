using UnityEngine;

public class RocketLiftOffScript : MonoBehaviour {
	public bool firingState;
	public bool endState;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Flips the flag on each call, so two calls restore the original value.
	/// </summary>
	public void FiringStateChange(){
		if (firingState) {
			firingState = false;
		} else {
			firingState = true;
		}
	}

	/// <summary>
	/// Flips the flag on each call, like FiringStateChange.
	/// </summary>
	public void EndStateChange(){
		if (endState) {
			endState = false;
		} else {
			endState = true;
		}
	}
}
