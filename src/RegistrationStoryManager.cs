/*
 * Owns the registration step objects and the current step: Start collects one step per child of
 * the child named RegistrationStoryManager, keyed by each step's Stage, and assigning Stage asks
 * the target step to accept the move. Update watches the band connection and resets the whole flow
 * to the Bluetooth step when it drops after the power-on step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RegistrationStoryManager : MonoBehaviour {

    public RegistrationManager registrationManager;

    public Animator viewAnimator;

    /// <summary>
    /// Stage status.
    /// </summary>
    public enum StageStatus {
        Idling,
        ProcesStart,
        Processing,
        Completed
    };

    /// <summary>
    /// Story stage.
    /// </summary>
    public enum StoryStage {
        BlueToothOn,    
        PowerOn,    
        Found,      
        Swing,
        Name,
        Hand,
        BandColor, 
        Confirm 
    };

    /// <summary>
    /// Last stage change date
    /// </summary>
    public DateTime lastStageChanged {
        get;
        set;
    }

    /// <summary>
    /// Stage Data.
    /// </summary>
    public IDictionary<StoryStage, RegistrationBaseStage> Stages {
        get;
        private set;
    }

    StoryStage currentStage;

    public StoryStage Stage {
        get {
            return this.currentStage;
        }
        set {
            if (Stages.ContainsKey( value ) ) {
                // The target step receives the stage being left and decides; currentStage and
                // lastStageChanged change only when it returns a step, and a stage with no
                // registered step is ignored.
                var newStage = Stages[value].ProcessStart(currentStage);
                if (newStage == null) return ;

                this.lastStageChanged = DateTime.Now;
                this.currentStage = newStage.Stage;
            }
        }
    }

	// Use this for initialization
	void Start () {
        Stages = new Dictionary<StoryStage, RegistrationBaseStage>();
        string childName = "RegistrationStoryManager";
        var parent = transform.FindChild(childName).transform;
        for( int i=0; i < parent.childCount; i++) {
            var container = parent.GetChild(i).GetComponent<RegistrationBaseStage>();
            // Dictionary.Add throws if two children declare the same Stage, so each stage needs
            // exactly one child.
            Stages.Add(container.Stage, container);
            container.StoryManager = this;
        }
        // Initialize stage
        Stage = StoryStage.BlueToothOn;   
	}

    void Update () {
        // PowerOn and BlueToothOn are exempt because no connection is expected yet; from Found
        // onward a false connectState shows the dialog and resets.
        if (Stage != StoryStage.PowerOn) {
            if (StoryStage.BlueToothOn != Stage) {
                if (!registrationManager.connectState) {
                    registrationManager.notConnectDialogView.SetActive(true);
                    Reset();
                }
            }
        }
    }

    /// <summary>
    /// All steps are set Idling first; the move back still succeeds because the Bluetooth step
    /// accepts entry without the Completed check.
    /// </summary>
    public void Reset () {
        foreach (RegistrationBaseStage r in Stages.Values) {
            r.Reset();
            r.Status = StageStatus.Idling;
        }
        Stage = StoryStage.BlueToothOn;
        viewAnimator.SetInteger("viewState", (int)RegistrationStoryManager.StoryStage.BlueToothOn);
        viewAnimator.SetTrigger("trigger");
    }
}
