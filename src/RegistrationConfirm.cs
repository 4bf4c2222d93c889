/*
 * Final registration step: on entry it shows the collected name and dominant hand, OK registers
 * the player data through CommonManager and leaves for Settings or Home, Edit goes back to the
 * name step, and Back goes to the band-colour step.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrationConfirm : RegistrationBaseStage {

    // 名前Text
    public Text nameText;
    // 利き手Text
    public Text handText;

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
    /// Accepts the move only when the stage being left has set itself Completed; that stage is
    /// returned to Idling and this one to ProcesStart, so Update runs StartUp on the next frame.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        RegistrationBaseStage container = StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.Hand:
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

    /// <summary>
    /// The texts are read at every entry rather than once, so values changed after an Edit round
    /// trip are shown.
    /// </summary>
    protected override void StartUp () {
        nameText.text = StoryManager.registrationManager.playerData.playerName;
        handText.text = StoryManager.registrationManager.playerData.dominantHand;
        Status = RegistrationStoryManager.StageStatus.Processing;
    }

    protected override void Process () {

    }

    public void EditButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Name);
        StoryManager.viewAnimator.SetTrigger("trigger");
        // Completed has to be set before the Stage assignment, because the name step's
        // ProcessStart checks this Status to allow the move.
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Name;
    }

    public void OkButtonClick()
    {
        // The player is registered before the scene load starts; the Settings branch also clears
        // the transition flag.
        CommonManager.SignUpPlayerData(StoryManager.registrationManager.playerData);
        if (CommonManager.GetSettingViewTransitionState())
        {
            CommonManager.SetSettingViewTransitionState(false);
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Settings", 0.5f);
        }
        else
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
        }
    }

    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.BandColor);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.BandColor;
    }
}
