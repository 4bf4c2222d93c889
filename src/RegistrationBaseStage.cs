using UnityEngine;

/// <summary>
/// Each stage child needs one subclass with a Stage value unique among its siblings, because the
/// story manager keys a dictionary by it.
/// </summary>
public abstract class RegistrationBaseStage : MonoBehaviour {

    /// <summary>
    /// Stage handled by this instance
    /// </summary>
    public RegistrationStoryManager.StoryStage Stage;

    /// <summary>
    /// Reset state
    /// </summary>
    public abstract void Reset();

    // Reference to story manager
    public RegistrationStoryManager StoryManager {
        get;
        set;
    }

    /// <summary>
    /// Runs Idling, then ProcesStart when entered, Processing after StartUp, Completed when
    /// leaving, and back to Idling set by the next stage.
    /// </summary>
    public RegistrationStoryManager.StageStatus Status {
        get;
        set;
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected void Initialize () {
        // Needs an object tagged "GameController" that holds the RegistrationStoryManager.
        StoryManager = GameObject.FindWithTag("GameController").GetComponent<RegistrationStoryManager>();
    }

    /// <summary>
    /// Prepare stage before updating
    /// </summary>
    protected virtual void StartUp () {
    }

    /// <summary>
    /// Process stage
    /// </summary>
    protected virtual void Process () {
    }

    /// <summary>
    /// もし該当のステージなら開始状態にする、開始状態なら処理を行う。
    /// </summary>
    /// <param name="currentStage">Current stage.</param>
    public abstract RegistrationBaseStage ProcessStart(RegistrationStoryManager.StoryStage currentStage);
}
