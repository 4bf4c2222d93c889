/*
 * Link button. When the gate is required, it logs a tap, hands the URL to the scene's "Parents
 * Gate" object and pushes the gate, which opens the URL only after the check succeeds. Otherwise
 * it logs an open and opens the URL at once.
 */
using UnityEngine;

public class RenvevexURLButton : Button {

	public GoogleAnalyticsV3 ga;

	public string url;
	public string appName;
	public bool requireParentsGate = true;

	public int blockIndex = -1;
	public int panelIndex = -1;
	public int appIndex = -1;

	public override void Pressed() {
		if(requireParentsGate){
			// Looked up by object name on each press, so the scene must contain an object with
			// exactly this name that carries a ParentsGate.
			GameObject parentsGateUIroot = GameObject.Find("Parents Gate");
			ParentsGate parentsGate = parentsGateUIroot.GetComponent<ParentsGate>();

			// While the gate is already showing, a press does nothing.
			if(ParentsGate.state == ParentsGate.State.Pulled){

				// Google Analytics(イベント)
				ga.LogEvent(new EventHitBuilder().SetEventCategory("Link")
				            .SetEventAction("Tap").SetEventLabel(url).SetEventValue(1));
				parentsGate.url = url;
				parentsGate.successAction = ParentsGate.SuccessAction.OpenURL;
				parentsGate.Push();

			}
		} else{
			// Google Analytics(イベント)
			ga.LogEvent(new EventHitBuilder().SetEventCategory("Link")
			            .SetEventAction("Open").SetEventLabel(url).SetEventValue(1));
			Application.OpenURL(url);
		}
	}
}
