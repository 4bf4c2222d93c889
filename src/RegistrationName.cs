/*
 * Name-entry step: Next stores the typed name in the shared player data and moves to the hand
 * step, refusing blank input, while Back returns to the swing step. Reset and a return from the
 * hand step both empty the input field.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrationName : RegistrationBaseStage {

    // 名前入力Text
    public InputField nameInputField;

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
        nameInputField.text = string.Empty;
    }

    /// <summary>
    /// The Hand case clears the field before the Completed check, so it is emptied even if the move
    /// is then rejected.
    /// </summary>
    public override RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage) {
        var container = this.StoryManager.Stages[currentStage];

        switch (currentStage) {
        case RegistrationStoryManager.StoryStage.Swing:
            break;
        case RegistrationStoryManager.StoryStage.Hand:
            nameInputField.text = string.Empty;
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

    public void NameNextButtonClick()
    {
        // Blank input leaves Status and stage unchanged; a name with surrounding spaces passes and
        // is stored untrimmed, so " ab " keeps its spaces.
        if (IsNullOrWhiteSpace(nameInputField.text)) {
            return;
        }

        StoryManager.registrationManager.playerData.playerName = nameInputField.text;
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Hand);
        StoryManager.viewAnimator.SetTrigger("trigger");
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Hand;
    }

    public bool IsNullOrWhiteSpace(string value)
    {
        // Trims and compares with empty, so null, "" and "   " all return true.
        return (value == null || value.Trim() == string.Empty);
    }

    public void BackButtonClick()
    {
        StoryManager.viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.Swing);
        StoryManager.viewAnimator.SetTrigger("trigger");
        // Returning makes the swing step clear shakeState and the stored UUID, so a fresh shake is
        // needed to come forward again.
        Status = RegistrationStoryManager.StageStatus.Completed;
        StoryManager.Stage = RegistrationStoryManager.StoryStage.Swing;
    }
}
