/*
 * Swing step: waits for the manager's shakeState, set when a band is shaken, and then moves to the
 * name step; Back returns to the found step. The shaken band's UUID is stored in the player data
 * by the manager.
 */
using UnityEngine;

public class RegistrationSwing : RegistrationBaseStage {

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

    /// <summary>
    /// Called by the story manager's Reset so a shake from an earlier attempt cannot skip this
    /// step.
    /// </summary>
    public override void Reset() {
        StoryManager.registrationManager.shakeState = false;
    }

    /// <summary>
    /// Returning from Name clears shakeState and the stored UUID, so the manager records the next
    /// shake's UUID and Process does not advance immediately.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.Found:
            break;
        case RegistrationStoryManager.StoryStage.Name:
            StoryManager.registrationManager.shakeState = false;
            StoryManager.registrationManager.playerData.UUID = string.Empty;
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

    /// <summary>
    /// Polled every frame while Processing; Status is set Completed before the Stage assignment
    /// because the name step's ProcessStart checks it.
    /// </summary>
    protected override void Process () {
        if (StoryManager.registrationManager.shakeState) {
            StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Name);
            StoryManager.viewAnimator.SetTrigger("trigger");
            Status = RegistrationStoryManager.StageStatus.Completed;
            StoryManager.Stage = RegistrationStoryManager.StoryStage.Name;
        }
    }

    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Found);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Found;
    }
}
