using UnityEngine;

public class PinataConnectMoffBand : PinataBaseStage {

	// Use this for initialization
	void Start () {
		Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Process ();
		switch (this.Status) {
		case PinataStoryManager.StageStatus.Processing:
			this.Process();
			break;
		}
	}
	
	public override void Reset(){
	}
	
	public override PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage){
		// A reconnect already in progress, started from the dialog, is not started a second time.
		if (CommonManager.GetUsingRenvevex () && !StoryManager.reConnectState) {
			StoryManager.pinataManager.MoffConnect ();
		}

		// The stage stays Processing, polled each frame, until the band reports a connection or
		// the band is not in use.
		Status = PinataStoryManager.StageStatus.Processing;

		return this;
	}
	
	protected override void Process(){
		if (CommonManager.GetUsingRenvevex()) {
						if (StoryManager.pinataManager.connectState) {
								NextStage ();
						}
				} else {
						NextStage ();
				}
	}


	/// <summary>
	/// Marks this stage Completed before switching, because the next stage only accepts the change
	/// when the current one is Completed.
	/// </summary>
	private void NextStage(){
		// The first visit, before the tutorial is marked seen, goes through the tutorial (viewState 2).
		bool tutorial = !CommonManager.GetPinataTutorialFirstViewState ();
		StoryManager.viewAnimator.SetInteger ("viewState", tutorial ? 2 : 1);
		StoryManager.viewAnimator.SetTrigger ("trigger");
		
		Status = PinataStoryManager.StageStatus.Completed;
		StoryManager.Stage = tutorial ? PinataStoryManager.StoryStage.Tutorial : PinataStoryManager.StoryStage.Select;
	}


	public void ReConnectButtonClick(){
		// Setting the flag leaves reconnecting to this dialog, so a later ProcessStart starts none.
		StoryManager.reConnectState = true;
		StoryManager.pinataManager.notConnectDialogView.SetActive (false);
		StoryManager.pinataManager.MoffConnect ();
	}
}
