/*
 * Step shown after a band connects: on entry it displays how many unregistered bands the scan
 * found, Next moves on to the swing step and Back returns to the power-on step. Entry, as in the
 * other steps, needs the outgoing stage to have marked itself Completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrationFound : RegistrationBaseStage {

    public Text renvevexCountText;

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
    /// Arriving from PowerOn and returning from Swing both go through the same Completed check; a
    /// null result leaves the story manager's current stage unchanged.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.PowerOn:
            break;
        case RegistrationStoryManager.StoryStage.Swing:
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
        // scanCount counts only the UUIDs left after filtering. For example, a scan of three with
        // one filtered out shows "2 RENVEVEX".
        renvevexCountText.text = (StoryManager.registrationManager.scanCount).ToString() + " RENVEVEX";
        Status = RegistrationStoryManager.StageStatus.Processing;
    }

    protected override void Process () {

    }

    /// <summary>
    /// Sets Completed before assigning Stage because the swing step's ProcessStart accepts the move
    /// only from a Completed stage.
    /// </summary>
    public void NextButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Swing);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Swing;
    }

    /// <summary>
    /// Going back makes the power-on step's ProcessStart disconnect the band and clear
    /// connectState, so the user has to scan again.
    /// </summary>
    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.PowerOn);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.PowerOn;
    }
}
