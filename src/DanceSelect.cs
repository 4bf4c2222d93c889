/*
 * Runs the menu stage for picking a dance game. It acts on entry, where it resets the freeze or
 * follow-along stage being left. It also acts on button clicks, which log an analytics event,
 * switch viewAnimator and hand the story to the chosen stage.
 */
using UnityEngine;

public class DanceSelect : DanceBaseStage
{
	public GoogleAnalyticsV3 ga;

	// Use this for initialization
	void Start ()
	{
		Initialize ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Process ();
		
		switch(Status)
		{
		case DanceStoryManager.StageStatus.ProcesStart:
			StartUp();
			break;
		case DanceStoryManager.StageStatus.Processing:
			Process();
			break;
		}
	}

	public override void Reset() {}

	public override DanceBaseStage ProcessStart(DanceStoryManager.StoryStage currentStage)
	{
		var previousStage = StoryManager.Stages[currentStage];
		
		// Leaving Freeze or FollowAlong resets that stage before the Completed check, so the reset
		// happens even when the request is refused.
		switch(currentStage)
		{
		case DanceStoryManager.StoryStage.ConnectMoffBand:
			break;
		case DanceStoryManager.StoryStage.Freeze:
			previousStage.Reset();
			break;
		case DanceStoryManager.StoryStage.FollowAlong:
			previousStage.Reset();
			break;
		}

		if(previousStage.Status == DanceStoryManager.StageStatus.Completed)
		{
			previousStage.Status = DanceStoryManager.StageStatus.Idling;
			
			Status = DanceStoryManager.StageStatus.ProcesStart;
			
			return this;
		}
		
		return null;	
	}

	protected override void StartUp()
	{
		Status = DanceStoryManager.StageStatus.Processing;
	}

	protected override void Process()
	{
	}

	public void FreezePlayButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()

			.SetEventCategory ("Game")
			.SetEventAction("Dance")
			.SetEventLabel("Freeze Dance")
			.SetEventValue (1));

		// viewState 2 goes with Freeze and 3 with FollowAlong. Completed is set before Stage
		// because the target's ProcessStart checks this stage's status.
		StoryManager.viewAnimator.SetInteger("viewState", 2);
		StoryManager.viewAnimator.SetTrigger("trigger");
		
		Status = DanceStoryManager.StageStatus.Completed;
		StoryManager.Stage = DanceStoryManager.StoryStage.Freeze;
	}

	public void FollowAlongButtonClick()
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory ("Game")
            .SetEventAction("Dance")
            .SetEventLabel("Follow Along")
            .SetEventValue (1));

		StoryManager.viewAnimator.SetInteger("viewState", 3);
		StoryManager.viewAnimator.SetTrigger("trigger");
		
		Status = DanceStoryManager.StageStatus.Completed;
		StoryManager.Stage = DanceStoryManager.StoryStage.FollowAlong;
	}

	public void BackButtonClick()
	{
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Home", 0.5f);
	}
}
