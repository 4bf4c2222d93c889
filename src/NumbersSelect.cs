/*
 * Menu stage where the player picks one of three counting games. Each frame the base Process runs
 * first, then StartUp moves ProcesStart to Processing. A game button plays the menu animation,
 * marks this stage Completed and sets StoryManager.Stage, whose setter hands over to the chosen
 * stage's ProcessStart.
 */
using UnityEngine;

public class NumbersSelect : NumbersBaseStage
{
    void Start()
    {
        Initialize();
    }

    void Update()
    {
        base.Process();
        switch (Status)
        {
            case NumbersStoryManager.StageStatus.ProcesStart:
                StartUp();
                break;
            case NumbersStoryManager.StageStatus.Processing:
                Process();
                break;
        }
    }

    public override void Reset()
    {
    }

    /// <summary>
    /// The stage being left is reset even when entry is refused. Only a Completed one is set back
    /// to Idling and lets this stage start; otherwise null makes the Stage setter keep its current
    /// stage.
    /// </summary>
    public override NumbersBaseStage ProcessStart(NumbersStoryManager.StoryStage currentStage)
    {
        // The stage being left is reset, so a return from a counting game clears its view.
        var previousStage = StoryManager.Stages[currentStage];
        previousStage.Reset();

        if (previousStage.Status == NumbersStoryManager.StageStatus.Completed)
        {
            previousStage.Status = NumbersStoryManager.StageStatus.Idling;
            Status = NumbersStoryManager.StageStatus.ProcesStart;
            return this;
        }
        return null;
    }

    protected override void StartUp()
    {
        Status = NumbersStoryManager.StageStatus.Processing;
    }

    public void CountingCountDownButtonClick()
    {
        SelectGame(5, NumbersStoryManager.StoryStage.CountingCountDown);
    }

    public void CountingFreeButtonClick()
    {
        SelectGame(3, NumbersStoryManager.StoryStage.CountingFree);
    }

    public void CountingNumberButtonClick()
    {
        SelectGame(4, NumbersStoryManager.StoryStage.CountingNumber);
    }

    /// <summary>
    /// Status is set to Completed before Stage, so a ProcessStart that checks the stage being left,
    /// as this class's does, accepts the switch.
    /// </summary>
    private void SelectGame(int viewState, NumbersStoryManager.StoryStage stage)
    {
        StoryManager.viewAnimator.SetInteger("viewState", viewState);
        StoryManager.viewAnimator.SetTrigger("trigger");

        Status = NumbersStoryManager.StageStatus.Completed;
        StoryManager.Stage = stage;
    }

    public void BackButtonClick()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
    }
}
