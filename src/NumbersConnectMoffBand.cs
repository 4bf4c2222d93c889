/*
 * Story stage that waits for the band connection before moving the story to Select. ProcessStart
 * may begin a connect and sets the stage to Processing. Update then checks each frame and, once
 * the band is connected or not in use, changes the view and completes the stage.
 */
using UnityEngine;

public class NumbersConnectMoffBand : NumbersBaseStage
{

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        // Move to next stage when connected moffband
        base.Process();

        NumbersStoryManager.StageStatus currentStatus = this.Status;
        // Only a Processing stage does work, so the Completed status set by NextStage stops
        // further checks.
        if (currentStatus != NumbersStoryManager.StageStatus.Processing)
        {
            return;
        }
        else
        {
            Process();
        }
    }

    public override void Reset()
    {

    }

    public override NumbersBaseStage ProcessStart(NumbersStoryManager.StoryStage currentStage)
    {

        // The connect is skipped when a reconnect was already requested, because
        // ReConnectButtonClick starts its own MoffConnect.
        if (CommonManager.GetUsingRenvevex() && !StoryManager.reConnectState)
        {
            StoryManager.numbersManager.MoffConnect();
        }
        this.Status = NumbersStoryManager.StageStatus.Processing;
        return this;
    }

    protected override void Process()
    {
        // Without the band, the stage completes on its first processed frame.
        if (CommonManager.GetUsingRenvevex())
        {
            if (StoryManager.numbersManager.connectState)
            {
                NextStage();
            }

        }
        else
        {
            NextStage();
        }
    }

    private void NextStage()
    {

        // viewState 1 switches the view, Completed stops this stage's Update, and the manager's
        // Stage becomes Select.
        StoryManager.viewAnimator.SetInteger("viewState", 1);
        this.Status = NumbersStoryManager.StageStatus.Completed;
        StoryManager.Stage = NumbersStoryManager.StoryStage.Select;
    }

    public void ReConnectButtonClick()
    {
        // Sets the flag, so a later ProcessStart leaves reconnecting to this dialog, and hides it.
        StoryManager.reConnectState = true;
        StoryManager.numbersManager.notConnectDialogView.SetActive(false);
        StoryManager.numbersManager.MoffConnect();
    }
}
