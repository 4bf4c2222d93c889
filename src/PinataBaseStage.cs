/*
 * Base for story stages: PinataStoryManager calls ProcessStart when switching to a stage and Reset
 * when restarting the story.
 */
using UnityEngine;

public abstract class PinataBaseStage : MonoBehaviour {

	public PinataStoryManager.StageStatus Status { get; set; }
	public PinataStoryManager.StoryStage Stage;
	public PinataStoryManager StoryManager { get; set; }
	
	protected void Initialize(){
		StoryManager = GameObject.FindWithTag ("GameController").GetComponent<PinataStoryManager> ();
	}
	
	protected virtual void StartUp(){
	}
	
	protected virtual void Process(){
	}
	
	public abstract void Reset();
	
	/// <summary>
	/// Receives the stage being left; returning null keeps that stage current.
	/// </summary>
	public abstract PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage);
}
