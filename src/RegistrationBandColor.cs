/*
 * Band-colour step of the registration flow: a button stores a colour index in the shared player
 * data and moves the flow to the confirm step, while Back returns to the hand step. Like the other
 * steps, it is entered only when the stage it is leaving reports Completed, then moves through
 * ProcesStart and Processing on successive frames.
 */
using UnityEngine;

public class RegistrationBandColor : RegistrationBaseStage {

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
    /// Called by the story manager with the stage being left; accepts only if that stage marked
    /// itself Completed, resetting it to Idling and starting this one, otherwise returns null so
    /// the current stage stays put.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.Hand:
            break;
        case RegistrationStoryManager.StoryStage.Confirm:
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

    protected override void StartUp() {
        Status = RegistrationStoryManager.StageStatus.Processing;
    }

    protected override void Process() {

    }

    public void OrangeColorButtonClick()
    {
        // The colour index also indexes PlayerScrollController.renvevexImages, so 0 orange, 1 pink
        // and 2 blue must match that sprite order.
        StoryManager.registrationManager.playerData.bandColor = 0;
        StatusComplete();
    }

    public void PinkColorButtonClick()
    {
        StoryManager.registrationManager.playerData.bandColor = 1;
        StatusComplete();
    }

    public void BlueColorButtonClick()
    {
        StoryManager.registrationManager.playerData.bandColor = 2;
        StatusComplete();
    }

    /// <summary>
    /// Status must be set to Completed before assigning StoryManager.Stage, because the confirm
    /// step's ProcessStart checks this stage's Status and would reject the move otherwise.
    /// </summary>
    void StatusComplete()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Confirm);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Confirm;
    }

    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Hand);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Hand;
    }
}
