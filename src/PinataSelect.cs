/*
 * Mode-selection stage: entering it resets the stage just left, and its buttons log an analytics
 * event, set the view state and hand the story to Free or Timer, or return to the Home scene.
 */
using UnityEngine;

public class PinataSelect : PinataBaseStage {
	public GoogleAnalyticsV3 ga;

	// Use this for initialization
	void Start () {
		Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
		base.Process ();
		switch (this.Status) {
			case PinataStoryManager.StageStatus.ProcesStart:
					StartUp ();
					break;
			case PinataStoryManager.StageStatus.Processing:
					Process ();
					break;
			}

	}
	
	public override void Reset(){
	}
	
	public override PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage){
		var result = StoryManager.Stages [currentStage];
		
		// Only ConnectMoffBand, Free and Timer are reset on the way in; Tutorial and Select are
		// left as they are.
		switch (currentStage) {
			case PinataStoryManager.StoryStage.ConnectMoffBand:
					result.Reset ();
					break;
			case PinataStoryManager.StoryStage.Free:
					result.Reset ();
					break;
			case PinataStoryManager.StoryStage.Timer:
					result.Reset ();
					break;

		}

		// Entry succeeds only if the previous stage finished; otherwise null keeps the story where
		// it is.
		if (result.Status == PinataStoryManager.StageStatus.Completed) {
			result.Status = PinataStoryManager.StageStatus.Idling;
			Status = PinataStoryManager.StageStatus.ProcesStart;
			
			return this;
		}else{
			return null;
		}
	}
	
	protected override void StartUp(){
		Status = PinataStoryManager.StageStatus.Processing;
	}
	
	protected override void Process(){
	}
	
	public void FreePlayButtonClick(){
		ga.LogEvent (new EventHitBuilder().SetEventCategory("Game").SetEventAction("Pinata").SetEventLabel("Burst Mode").SetEventValue(1));

				// This stage is marked Completed before Stage is set because
				// PinataFreeV2.ProcessStart accepts the switch only from a Completed stage.
				StoryManager.viewAnimator.SetInteger ("viewState", 3);
				StoryManager.viewAnimator.SetTrigger ("trigger");
				
				Status = PinataStoryManager.StageStatus.Completed;
				StoryManager.Stage = PinataStoryManager.StoryStage.Free;
	}

	public void TimerButtonClick(){
		ga.LogEvent (new EventHitBuilder().SetEventCategory("Game").SetEventAction("Pinata").SetEventLabel("Party Mode").SetEventValue(1));

				StoryManager.viewAnimator.SetInteger ("viewState", 4);
				StoryManager.viewAnimator.SetTrigger ("trigger");
				
				Status = PinataStoryManager.StageStatus.Completed;
				StoryManager.Stage = PinataStoryManager.StoryStage.Timer;
	}

	public void BackButtonClick(){
		// Fades to the Home scene over 0.5 s.
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Home", 0.5f);
	}
}
