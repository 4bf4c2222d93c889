/*
 * First registration step: Next advances to the power-on step only while Bluetooth is reported on,
 * and Back leaves registration for the Settings or HaveARenvevexBand scene depending on the shared
 * transition flag.
 */
using UnityEngine;

public class RegistrationBlueToothOn : RegistrationBaseStage {

    void Start () {
        Initialize();
    }

    void Update () {
        base.Process();
        switch (Status)
        {
            case RegistrationStoryManager.StageStatus.Processing:
                    Process();
            break;
        }
    }

    public override void Reset() {
    }

    /// <summary>
    /// Accepts entry unconditionally, unlike the other steps, which is what lets the story manager
    /// start and reset the flow onto this stage without a completed predecessor.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        Status = RegistrationStoryManager.StageStatus.Processing;
        return this;
    }

    protected override void Process() {
    }

    public void NextButtonClick()
    {
        // A false check leaves the status, stage and animator unchanged.
        if (!StoryManager.registrationManager.BluetoothCheck()) {
            return;
        }

        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.PowerOn);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.PowerOn;
    }

    public void BackButtonClick()
    {
        if (CommonManager.GetSettingViewTransitionState())
        {
            CommonManager.SetSettingViewTransitionState(false);
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Settings", 0.5f);
        }
        else
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("HaveARenvevexBand", 0.5f);
        }
    }
}
