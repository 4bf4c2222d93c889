/*
 * Gate button that switches the gate's instruction language when pressed; while the gate is
 * showing it fires only if ignoreParentGate is set.
 */
using UnityEngine;

public class ParentGateLanguageButton : Button {
	public ParentsGate parentsGate;
	public override void Pressed(){
		parentsGate.ToggleLanguage();
	}
}
