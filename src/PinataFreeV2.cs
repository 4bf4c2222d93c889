/*
 * Runs the free pinata mode: after the description view closes it picks a random swing target,
 * counts taps or band shakes as swings, swings the pinata right or left until the target is
 * reached, then plays a timed break sequence and starts a new round. isDisableInput gates counting
 * while an animation plays, and input while gated only plays the miss sound. ProcessStart must run
 * first to move Status to ProcesStart, and Update then advances it to Processing once the
 * description closes.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PinataFreeV2 : PinataBaseStage {

	public GameObject descriptionView;
	public GoogleAnalyticsV3 ga;

	public Text messageText;
	public Text debugText;

	public AudioSource swingToBreadkPinata;
	public AudioSource swingYourArmToBreakPinata;
	public AudioSource swingMissed;
	public AudioSource swingHit;
	public AudioSource yeahSound;

	public GameObject[] pinata_left;
	public GameObject[] pinata_right;
	public GameObject[] pinata_break;

	public GameObject pinataSwingHitImage;
	public GameObject pinataSwingMissImage;

	public Text directionText;

	public GameObject view;

	private bool backButtonState;
	
	/// <summary>
	/// Every lookup into the three pinata arrays uses this index, and Random.Range(0, 1) in both
	/// places that set it returns 0.
	/// </summary>
	private int animationRandamIndex;

	private int index;
	private int tempIndex;

	private int MAX_SWING;
	private int swingCounter;

	public bool isDisableInput;

	private bool shakeWaitState;

	// Use this for initialization
	void Start () {
		Initialize ();
		swingCounter = 0;
		view.GetComponent<Image> ().color = new Color32(166, 239, 24, 255);
	}
	
	// Update is called once per frame
	void Update () {

		base.Process ();
		switch (this.Status) {
				case PinataStoryManager.StageStatus.ProcesStart:
						// Holds in ProcesStart while the description view is shown, so swings
						// cannot start until it is closed.
						if (!this.descriptionView.activeSelf) {
								StartUp ();
						}
						break;
				case PinataStoryManager.StageStatus.Processing:
						Process ();
						break;
				}	
	}
	
	public override void Reset(){
		ViewReset ();
	}
	
	/// <summary>
	/// Takes over only when the stage being left reports Completed; that stage is set to Idling,
	/// and otherwise null is returned so the story manager keeps its current stage.
	/// </summary>
	public override PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage){
		PinataBaseStage result = StoryManager.Stages [currentStage];

		if (result.Status == PinataStoryManager.StageStatus.Completed) {
			result.Status = PinataStoryManager.StageStatus.Idling;
			Status = PinataStoryManager.StageStatus.ProcesStart;

			if(descriptionView.activeSelf){
				descriptionView.GetComponent<DescriptionManager> ().StartDescription ();
			}

			animationRandamIndex = Random.Range (0, 1);
			pinata_break [animationRandamIndex].SetActive (true);

			return this;
		}else{
			return null;
		}
		
	}

	protected override void StartUp(){
		Status = PinataStoryManager.StageStatus.Processing;
		startPinata ();
		isDisableInput = false;
	}
	
	protected override void Process(){
				if (!CommonManager.GetUsingRenvevex ()) {
						DetectingTap ();
				} else {
						// shakeState is raised by the band's magnitude event and consumed here;
						// ShakeWait blocks further shakes for 0.5 s so one arm motion counts as
						// one swing.
						if (StoryManager.pinataManager.shakeState && !shakeWaitState) {
								StoryManager.pinataManager.shakeState = false;
								shakeWaitState = true;
								StartCoroutine (ShakeWait ());
								DetectSwing ();
						}
				}
	}

	public void BackButtonClick(){
		StoryManager.viewAnimator.SetInteger ("viewState", 1);
		StoryManager.viewAnimator.SetTrigger ("trigger");
		
		Status = PinataStoryManager.StageStatus.Completed;
		StoryManager.Stage = PinataStoryManager.StoryStage.Select;
	}
	
	private void DetectSwing(){
		if (!isDisableInput) {
			StageAction ();
		} else {
			swingMissed.Play ();
		}
	}


	private void DetectingTap(){

		// While the back button is held, touches are ignored so pressing it does not also count a
		// swing.
		if (backButtonState) {
			return;
		}

		if (!isDisableInput) {
						if (Input.touchCount > 0) {
								// Every touch that begins this frame counts, so two fingers
								// landing together count as two swings.
								foreach (Touch touch in Input.touches) {
										switch (touch.phase) {
										case TouchPhase.Began:
												StageAction ();
												break;
										case TouchPhase.Ended:
												break;
										case TouchPhase.Canceled:
												break;
										}
								}
						}
				} else {
						if (Input.touchCount > 0) {
								foreach (Touch touch in Input.touches) {
										switch (touch.phase) {
										case TouchPhase.Began:
												swingMissed.Play ();
												break;
										case TouchPhase.Ended:
												break;
										case TouchPhase.Canceled:
												break;
										}
								}
						}
				}
	}
	

	private void startPinata(){
		swingYourArmToBreakPinata.Play ();
		
		SettingMaxDwing ();
	}
	
	
	private void SettingMaxDwing(){
		// Upper bound excluded, so a round needs 1 to 4 swings.
		MAX_SWING = Random.Range (1, 5);
	}

	
	private void StageAction(){

		// Example with MAX_SWING 4: swing 1 is below 2 and swings right, swings 2 and 3 swing
		// left, and swing 4 starts the break; with MAX_SWING 1 the first swing breaks it.
		swingCounter++;
		Debug.Log ("PLAY: swingCounter=" + swingCounter);

		if (swingCounter == MAX_SWING) {
			ga.LogEvent (new EventHitBuilder ().SetEventCategory ("Game").SetEventAction ("Pinata").SetEventLabel ("Burst Completed").SetEventValue(1));
			isDisableInput = true;
						Debug.Log ("test break");
						StartCoroutine (BreakPinataCoroutine ());
		} else if (swingCounter < MAX_SWING - 2) {
						//右に振るとき
						Debug.Log ("test right");

						SwitchActiveAnimation (pinata_right [animationRandamIndex], pinata_left [animationRandamIndex], pinata_break [animationRandamIndex]);
						swingMissed.Play ();
						// Input stays gated after each swing; the 0.3 s delayed action is empty,
						// so counting resumes only through SetIsDisableInput, the end of the break
						// sequence or ViewReset.
						isDisableInput = true;
						StartCoroutine (DelayMethod (0.3f, () => {
							}));
				} else if (swingCounter == 0) {

				} else if (swingCounter > MAX_SWING) {
						swingCounter = 0;

				} else {
						//左に振るとき
						Debug.Log ("test left");
						SwitchActiveAnimation (pinata_left [animationRandamIndex], pinata_right [animationRandamIndex], pinata_break [animationRandamIndex]);
						swingMissed.Play ();
						isDisableInput = true;
						StartCoroutine (DelayMethod (0.3f, () => {
							}));
				}

	}
	
	/// <summary>
	/// Runs the steps one after another: hit sound and 0.3 s, break animation and 1 s, a 0.2 s
	/// pause, then the cheer with 0.5 s and a 1 s delay, about 3 s in all before input reopens.
	/// </summary>
	private IEnumerator BreakPinataCoroutine(){
		yield return StartCoroutine (SwingPlayCoroutine ());
		yield return StartCoroutine (BreakAnimationCoroutine ());
		yield return StartCoroutine (ChangeTextCoroutine ());
		yield return StartCoroutine (YeaSoundCoroutine ());
	}
	
	private IEnumerator SwingPlayCoroutine(){
		swingHit.Play ();
		
		yield return new WaitForSeconds (0.3f);
	}
	
	private IEnumerator BreakAnimationCoroutine(){
		Debug.Log ("test break");
		SwitchActiveAnimation (pinata_break [animationRandamIndex], pinata_left [animationRandamIndex], pinata_right [animationRandamIndex]);
		
		yield return new WaitForSeconds (1);
	}
	
	private IEnumerator ChangeTextCoroutine(){
		yield return new WaitForSeconds (0.2f);
	}
	
	private IEnumerator YeaSoundCoroutine(){
		yeahSound.Play ();
		yield return new WaitForSeconds (0.5f);
		
		// After one more second the round restarts with counter 0, input open, a fresh break
		// object and a new swing target.
		StartCoroutine(DelayMethod (1f, () => {
			swingCounter = 0;
			isDisableInput = false;
			pinata_break [animationRandamIndex].SetActive (false);
			SettingAnimationRandamIndex ();
			pinata_break [animationRandamIndex].SetActive (true);
			
			directionText.text = string.Empty;
			
			SettingMaxDwing ();
		}));
	}
	
	/// <summary>
	/// Shows and triggers the first object and hides the other two, so only one pinata pose is
	/// visible.
	/// </summary>
	private void SwitchActiveAnimation(GameObject true_obj, GameObject false_obj1, GameObject false_obj2){
		true_obj.SetActive (true);
		true_obj.GetComponent<Animator> ().SetTrigger ("trigger");
		
		false_obj1.SetActive (false);
		false_obj2.SetActive (false);
	}
	
	private void ViewReset(){
		messageText.text = string.Empty;
		
		pinata_left [animationRandamIndex].SetActive (false);
		pinata_right [animationRandamIndex].SetActive (false);
		pinata_break [animationRandamIndex].SetActive (false);
		
		isDisableInput = false;
		swingCounter = 0;

		descriptionView.SetActive (true);

		// A break sequence still running would show a new pinata after the reset; the shake wait
		// ends with it.
		StopAllCoroutines ();
		shakeWaitState = false;
	}
	
	
	
	/// <summary>
	/// Gates input while the object's movie clip is playing and opens it when the clip stops or the
	/// object is inactive.
	/// </summary>
	private void ControlStateOfInput(GameObject obj){
		if (obj.GetComponent<MovieClipBehaviour> ().gameObject != null) {
			if (obj.GetComponent<MovieClipBehaviour> ().gameObject.activeSelf) {
				if (obj.GetComponent<MovieClipBehaviour> ().movieClip.isPlaying) {
					isDisableInput = true;
				} else {
					isDisableInput = false;
				}
			} else {
				isDisableInput = false;
			}
		}
	}
	
	
	private void SettingRePlay(){
		messageText.text = string.Empty;
	}
	
	private void DelayStart (){
		StartCoroutine(DelayMethod (1f, () => {
		}));
	}
	
	public void BackButtonDown(){
		backButtonState = true;
	}
	
	public void BackButtonUp(){
		backButtonState = false;
	}
	
	/// <summary>
	/// Runs action once waitTime seconds have passed; it does not run if the coroutine is stopped
	/// first, as ViewReset does.
	/// </summary>
	private IEnumerator DelayMethod(float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action();
	}

	private IEnumerator ShakeWait(){
		yield return new WaitForSeconds (0.5f);
		// A shake raised during the wait belongs to the swing already counted.
		StoryManager.pinataManager.shakeState = false;
		shakeWaitState = false;
	}

	/// <summary>
	/// Reopens swing counting after a right or left swing has gated it.
	/// </summary>
	public void SetIsDisableInput(){
		isDisableInput = false;
	}
	
	private void SettingAnimationRandamIndex(){
		animationRandamIndex = Random.Range (0, 1);
	}
}
