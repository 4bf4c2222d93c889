/*
 * Drives the numbers scene as a state machine over stages found at start. Each stage child
 * registers under its own Stage key and gets a back reference. Setting Stage asks the target's
 * ProcessStart, which may refuse by returning null. While CommonManager.GetUsingRenvevex() is
 * true, Update sends play back to the connect stage whenever the band is not connected.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumbersStoryManager : MonoBehaviour
{
    public NumbersManager numbersManager;

    public Animator viewAnimator;

    // One count voice per number; the counting stages play index count - 1.
    public AudioClip[] vocalAudioClips;

    public bool reConnectState;

    public enum StageStatus
    {
        Idling,
        ProcesStart,
        Processing,
        Completed
    }

    public enum StoryStage
    {
        ConnectMoffBand,
        Select,
        CountingCountDown,
        CountingFree,
        CountingNumber
    }

    private StoryStage currentStage;

    public IDictionary<StoryStage, NumbersBaseStage> Stages { get; private set; }

    public StoryStage Stage
    {
        get { return currentStage; }
        set
        {
            // Keys without a stage are ignored; currentStage takes the returned stage's own Stage,
            // so ProcessStart may redirect to another stage.
            if (Stages.ContainsKey(value))
            {
                var nextStage = Stages[value].ProcessStart(currentStage);
                if (nextStage == null) return;

                currentStage = nextStage.Stage;
            }
        }
    }

    void Start()
    {
        Stages = new Dictionary<StoryStage, NumbersBaseStage>();

        // Stages are found only under a child object named "NumbersStoryManager".
        var stageRoot = transform.FindChild("NumbersStoryManager").transform;
        for (var i = 0; i < stageRoot.childCount; i++)
        {
            var stage = stageRoot.GetChild(i).GetComponent<NumbersBaseStage>();
            // Each child must carry a NumbersBaseStage with a distinct Stage, since Add throws on
            // a duplicate key.
            Stages.Add(stage.Stage, stage);
            stage.StoryManager = this;
        }

        Stage = StoryStage.ConnectMoffBand;
    }

    void Update()
    {
        if (CommonManager.GetUsingRenvevex())
        {
            if (Stage != StoryStage.ConnectMoffBand && !numbersManager.connectState)
            {
                Reset();
                numbersManager.notConnectDialogView.SetActive(true);
            }
        }
    }

    public void Reset()
    {
        foreach (var stage in Stages.Values)
        {
            stage.Reset();
            stage.Status = StageStatus.Idling;
        }

        // All stages are Idling by now, so the connect stage's ProcessStart sees the stage being
        // left as idle.
        Stage = StoryStage.ConnectMoffBand;

        reConnectState = true;

        viewAnimator.SetInteger("viewState", 1);
        viewAnimator.SetTrigger("trigger");
    }
}
