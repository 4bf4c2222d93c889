/*
 * Base class for tap targets driven by TouchInputHandler's SendMessage calls. Touch down records
 * the press number, and touch up calls the virtual Pressed only when the same press ends here, the
 * button is enabled, and either the button ignores the parents' gate or the gate is pulled.
 * Subclasses override Pressed to act.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	
	public enum State {
		Enabled,
		Disabled
	}
	
	public enum ButtonLayer {
		None,
		TopBar,
		MoreApps,
		ParentGate
	}
	
	public ButtonLayer buttonLayer;
	public State state;
	public bool ignoreParentGate;
	
	/// <summary>
	/// Press number from the last TrampolineTouchDown on this button, used to ignore a touch-up
	/// from a press that began on another object.
	/// </summary>
	private int currentTouchNumber;
	
	public static ButtonLayer activeButtonLayer;
	
	//===============================================================================
	// Use this for initialization
	//===============================================================================
	void Start () {
		
	}

	//===============================================================================
	// Update is called once per frame
	//===============================================================================
	void LateUpdate () {
		
	}

	//===============================================================================
	// タッチダウン時の処理
	//===============================================================================
	public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo){
		currentTouchNumber = theTouchInfo.touchNumber;
	}
	
	public void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo){
		
	}
	
	//===============================================================================
	// タッチアップ時の処理
	//===============================================================================
	public void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo){
		// TouchInputHandler gives each new press a new number, so a finger that went down
		// elsewhere and lifts over this button carries a different number and is ignored.
		if (theTouchInfo.touchNumber != currentTouchNumber)
			return;
		
		if (state == State.Disabled)
			return;
		
		// While the gate is pushed, only buttons with ignoreParentGate set respond; all others
		// stay silent until the gate is pulled.
		if (ignoreParentGate) {
			Pressed();
		} else if (ParentsGate.state == ParentsGate.State.Pulled) {
			Pressed();
		}
	}

	/// <summary>
	/// Empty here; subclasses override it with the action of the button.
	/// </summary>
	public virtual void Pressed() {

	}
}
