/*
 * Power-on step: the scan button starts a band scan, and Process polls connectState each frame,
 * moving to the found step as soon as the manager reports a connection; Back returns to the
 * Bluetooth step.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrationPowerOn : RegistrationBaseStage {

	void Start () {
        Initialize();
    }

	void Update () {
        base.Process();
        switch (Status)
        {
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
    /// Coming back from Found disconnects the band and clears connectState before the Completed
    /// check; otherwise Process would see the old connection and jump straight forward again.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.BlueToothOn:
            break;
        case RegistrationStoryManager.StoryStage.Found:
            StoryManager.registrationManager.DisConnect();
            StoryManager.registrationManager.connectState = false;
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

    /// <summary>
    /// Runs every frame while Processing, so a connection made at any time during this step
    /// advances the flow without user input.
    /// </summary>
    protected override void Process() {
        if (StoryManager.registrationManager.connectState) {
            StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Found);
            StoryManager.viewAnimator.SetTrigger("trigger");
            Status = RegistrationStoryManager.StageStatus.Completed;
            StoryManager.Stage = RegistrationStoryManager.StoryStage.Found;
        }
    }

    public void ScanRenvevexBandButtonClick()
    {
        // Scanning shows the progress view; the result arrives later through the manager's
        // ScanFinish callback.
        StoryManager.registrationManager.Scan();
    }

    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.BlueToothOn);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.BlueToothOn;
    }
}
