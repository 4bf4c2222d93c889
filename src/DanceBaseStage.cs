/*
 * Abstract base for story stages: each subclass gets an Inspector stage value, a settable status,
 * and a StoryManager reference that Initialize takes from the GameController-tagged object;
 * subclasses must supply Reset and ProcessStart.
 */
using UnityEngine;

public abstract class DanceBaseStage : MonoBehaviour {

	public DanceStoryManager.StoryStage Stage;
	
	public DanceStoryManager.StageStatus Status { get; set; }
	public DanceStoryManager StoryManager { get; set; }

	protected void Initialize()
	{
		// ストーリーマネージャーの取得
		this.StoryManager = GameObject.FindWithTag ("GameController").GetComponent <DanceStoryManager>();
	}

	public abstract void Reset();
	public abstract DanceBaseStage ProcessStart(DanceStoryManager.StoryStage currentStage);
	protected virtual void StartUp() {}
	protected virtual void Process() {}
}
