/*
 * Gate button that closes the gate 0.05 seconds after being pressed; while the gate is showing it
 * fires only if ignoreParentGate is set.
 */
using UnityEngine;
using System.Collections;

public class ParentGatePullButton : Button {
	public ParentsGate parentsGate;
	public override void Pressed () {
		StartCoroutine(DelayedPull());
	}
	
	IEnumerator DelayedPull() {
		yield return new WaitForSeconds(0.05f);
		parentsGate.Pull();
	}
}
