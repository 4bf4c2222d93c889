/*
 * Dominant-hand step: Left or Right writes "left" or "right" into the shared player data, which
 * the confirm step later shows, then moves to the band-colour step; Back returns to the name step
 * without changing the stored hand.
 */
using UnityEngine;

public class RegistrationHand : RegistrationBaseStage {

	void Start () {
        Initialize();
    }

	void Update () {
        base.Process();
        switch (Status) {
        case RegistrationStoryManager.StageStatus.ProcesStart:
            StartUp();
            break;

        case RegistrationStoryManager.StageStatus.Processing:
            Process();
            break;
        }
	}

    public override void Reset() {
    }

    /// <summary>
    /// Accepts entry only when the stage being left reports Completed, resetting it to Idling;
    /// otherwise returns null and the story manager keeps its current stage.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.Name:
            break;
        case RegistrationStoryManager.StoryStage.BandColor:
            break;
        }

        if (container.Status == RegistrationStoryManager.StageStatus.Completed) {
            container.Status = RegistrationStoryManager.StageStatus.Idling;
            Status = RegistrationStoryManager.StageStatus.ProcesStart;
            return this;
        } else {
            return null;
        }
    }

    protected override void StartUp () {
        Status = RegistrationStoryManager.StageStatus.Processing;
    }

    protected override void Process () {

    }

    public void LeftButtonClick()
    {
        StoryManager.registrationManager.playerData.dominantHand = "left";
        StatusComplete();
    }

    public void RightButtonClick()
    {
        StoryManager.registrationManager.playerData.dominantHand = "right";
        StatusComplete();
    }

    /// <summary>
    /// Order matters: Status is set to Completed before StoryManager.Stage, because the setter
    /// immediately calls the band-colour step's ProcessStart, which reads this Status.
    /// </summary>
    void StatusComplete()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.BandColor);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.BandColor;
    }

    /// <summary>
    /// The name step clears its input field when entered from here, so the user types the name
    /// again.
    /// </summary>
    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Name);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Name;
    }
}
