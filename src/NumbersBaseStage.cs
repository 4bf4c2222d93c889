/*
 * Base for story stages: subclasses get the story manager through Initialize and begin work
 * through ProcessStart, which returns the stage object. Each stage holds its status and its story
 * stage.
 */
using UnityEngine;

public abstract class NumbersBaseStage : MonoBehaviour
{
    public NumbersStoryManager.StageStatus Status { get; set; }
    public NumbersStoryManager.StoryStage Stage;

    public NumbersStoryManager StoryManager { get; set; }

    protected void Initialize()
    {
        // Requires an active object tagged GameController that carries a NumbersStoryManager;
        // subclasses call this from Start.
        StoryManager = GameObject.FindWithTag("GameController").GetComponent<NumbersStoryManager>();
    }

    public abstract void Reset();
    public abstract NumbersBaseStage ProcessStart(NumbersStoryManager.StoryStage currentStage);

    protected virtual void StartUp()
    {
    }
    //Update
    protected virtual void Process()
    {
    }
}
