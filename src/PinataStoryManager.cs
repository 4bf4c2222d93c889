/*
 * Holds one stage component per StoryStage, switches between them through the Stage property, and
 * resets the story to band connection when the band disconnects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PinataStoryManager : MonoBehaviour {
	public PinataManager pinataManager;

	public Animator viewAnimator;

	public bool reConnectState;
	
	public enum StageStatus{
		Idling,
		ProcesStart,
		Processing,
		Completed
	}
	
	public enum StoryStage{
		ConnectMoffBand,
		Select,
		Tutorial,
		Free,
		Timer
	}
	
	private StoryStage currentStage;
	
	public DateTime lastStageChanged { get; set; }
	public IDictionary<StoryStage, PinataBaseStage> Stages {get; private set;}
	public StoryStage Stage {
		get {
			return this.currentStage;
			}
		set {
			if(this.Stages.ContainsKey(value)) {
				// The target stage decides from the stage being left whether the switch happens;
				// null leaves currentStage unchanged, and a value with no entry is ignored.
				var nextStage = this.Stages[value].ProcessStart(this.currentStage);
				if(nextStage == null) {
					return;
				}
				
				this.lastStageChanged = DateTime.Now;
				this.currentStage = nextStage.Stage;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		this.Stages = new Dictionary<StoryStage, PinataBaseStage>();
		
		string storyStagesName = "PinataStoryManager";
		// Stages are the children of the child named by storyStagesName; each needs a
		// PinataBaseStage, and two with the same Stage value make Dictionary.Add throw.
		Transform storyStagesTransform = this.transform.FindChild(storyStagesName).transform;
		for(int i = 0; i < storyStagesTransform.childCount; i++) {
			var stage = storyStagesTransform.GetChild(i).GetComponent<PinataBaseStage>();
			this.Stages.Add(stage.Stage, stage);
			stage.StoryManager = this;
		}
		
		// currentStage starts at ConnectMoffBand, so the first switch hands that stage to its own
		// ProcessStart.
		this.Stage = StoryStage.ConnectMoffBand;
	}
	
	// Update is called once per frame
	void Update () {
		if (CommonManager.GetUsingRenvevex()) {
						// With the band in use, losing the connection anywhere past the connect
						// stage restarts the story and shows the dialog.
						if (this.Stage != PinataStoryManager.StoryStage.ConnectMoffBand && !pinataManager.connectState) {

								Reset ();

								pinataManager.notConnectDialogView.SetActive (true);
						}
				}
	}
	
	public void Reset(){

		foreach (PinataBaseStage stage in this.Stages.Values) {
			stage.Reset ();
			stage.Status = StageStatus.Idling;
		}
		
		this.Stage = StoryStage.ConnectMoffBand;

		reConnectState = true;


		viewAnimator.SetInteger ("viewState", 1);
		viewAnimator.SetTrigger ("trigger");
	}

}
