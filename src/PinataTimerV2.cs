/*
 * Runs timed piñata rounds. After the stage starts and the description view closes, a voice prompt
 * plays, and 3 s later a 60 s countdown begins in which each tap or band shake counts as a swing.
 * A random target of 1 to 4 swings breaks the current piñata for a point, and a break sequence
 * then brings the next piñata with a new target. When the countdown reaches zero the result shows
 * and another round starts 5 s later. Update drives the flow through Status, while coroutines and
 * the flags startState, isDisableInput and shakeWaitState gate input between frames.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PinataTimerV2 : PinataBaseStage
{
	/// <summary>
	/// Round length in seconds; copied into gameTimer at Start, at each round start and on reset.
	/// </summary>
	private static float GAME_TIME = 60.0f;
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

	private bool backButtonState = false;

	public Text timerText;

	public Text pointText;

	/// <summary>
	/// Index into the three parallel piñata arrays; every show, hide and animation call uses the
	/// same index, so all three arrays need an entry at it.
	/// </summary>
	private int animationRandamIndex;
	
	private int index;
	
	private int tempIndex;
	
	private bool startState;

	/// <summary>
	/// Swings counted against MAX_SWING for the current piñata; cleared when a piñata breaks and on
	/// reset.
	/// </summary>
	private int swingCounter;
	
	/// <summary>
	/// When true, swings only play the miss sound; set by each counted swing and cleared by
	/// StartUp, the break sequence, a reset or SetIsDisableInput.
	/// </summary>
	private bool isDisableInput;

	private bool shakeWaitState;

	private int pointIndex;

	private float gameTimer;

	/// <summary>
	/// Swings needed to break the current piñata, from 1 to 4.
	/// </summary>
	private int MAX_SWING;

	/// <summary>
	/// Keeps the pending round-start coroutine so ViewReset can stop it.
	/// </summary>
	private IEnumerator delayMethod;

	void Start()
	{
		Initialize();

		startState = false;
		gameTimer = GAME_TIME;
		swingCounter = 0;

		view.GetComponent<Image>().color = new Color32(0xA6, 0xEF, 0x18, 255);
	}

	void Update()
	{
		// The base stage's processing runs each frame before this stage's own status switch.
		base.Process();

		switch (Status) {
		case PinataStoryManager.StageStatus.ProcesStart:
			// The round doesn't start until the description view has been closed.
			if (!descriptionView.activeSelf) {
				StartUp();
			}
			break;
		case PinataStoryManager.StageStatus.Processing:
			Process();
			break;
		default:
			break;
		}
	}
	
	public override void Reset()
	{
		ViewReset();
	}

	public override PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage)
	{
		var current = StoryManager.Stages[currentStage];

		switch (currentStage) {
		case PinataStoryManager.StoryStage.Select:
			break;
		default:
			break;
		}

		// Only a stage entry marked Completed is taken over: it goes back to Idling, this stage
		// becomes ProcesStart and is returned, and otherwise null tells the caller nothing
		// started.
		if (current.Status == PinataStoryManager.StageStatus.Completed) {
			current.Status = PinataStoryManager.StageStatus.Idling;
			Status = PinataStoryManager.StageStatus.ProcesStart;
			if (descriptionView.activeSelf) {
				descriptionView.GetComponent<DescriptionManager>().StartDescription();
			}

			return this;
		}
		return null;
	}

	protected override void StartUp()
	{
		Status = PinataStoryManager.StageStatus.Processing;
		
		startPinata();
		isDisableInput = false;
	}
	
	protected override void Process()
	{
		// Before the first round and between rounds: with time left the ready prompt shows, and
		// after a finished round the score stays up.
		if (!startState) {

			if (gameTimer > 0.0f) {
				messageText.text = "Ready?";
			} else {
				directionText.text = string.Empty;

				messageText.text = "Result : " + pointIndex.ToString ();
			}
			return;
		}

		// Counts down by frame time; at 0 or below it clamps to 0 and schedules SettingStart in 5
		// s, so rounds repeat until a reset.
		gameTimer -= Time.deltaTime;
		if (gameTimer <= 0.0f) {
			gameTimer = 0.0f;
			messageText.text = "Result";

			delayMethod = DelayMethod(5.0f, () => {
				SettingStart();
			});
			StartCoroutine(delayMethod);

			startState = false;
			// The "#" format turns zero into an empty string and rounds other values, so 12.6
			// shows as 13.
			timerText.text = gameTimer.ToString("#");
			return;
		}

		timerText.text = gameTimer.ToString("#");

		// Taps count only without the band; with it, each raised shake flag is consumed and
		// further shakes are ignored for 0.5 s through shakeWaitState.
		if (!CommonManager.GetUsingRenvevex()) {
			DetectingTap();
		} else {
			if (StoryManager.pinataManager.shakeState && !shakeWaitState) {
				StoryManager.pinataManager.shakeState = false;

				shakeWaitState = true;
				StartCoroutine(ShakeWait());
				DetectSwing();
			}
		}
	}

	public void BackButtonClick()
	{
		StoryManager.viewAnimator.SetInteger("viewState", 1);
		StoryManager.viewAnimator.SetTrigger("trigger");

		// Marking this stage Completed lets a later ProcessStart take it over again.
		Status = PinataStoryManager.StageStatus.Completed;
		StoryManager.Stage = PinataStoryManager.StoryStage.Select;
	}
	
	private void DetectSwing()
	{
		if (!isDisableInput) {
			StageAction();
		} else {
			swingMissed.Play();
		}
	}

	private void DetectingTap()
	{
		// While the back button is held, touches aren't counted as swings.
		if (backButtonState) {
			return;
		}

		if (!isDisableInput) {
			if (Input.touchCount > 0) {

				// The branch is chosen once per frame, so a second touch that began in the same
				// frame also reaches StageAction.
				foreach (Touch t in Input.touches) {
					switch (t.phase) {
					case TouchPhase.Began:
						StageAction();
						break;
					case TouchPhase.Ended:
						break;
					case TouchPhase.Canceled:
						break;
					}
				}
			}
		} else {
			if(Input.touchCount > 0) {
				foreach (Touch t in Input.touches) {
					switch (t.phase) {
					case TouchPhase.Began:
						swingMissed.Play();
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

	private void startPinata()
	{
		swingYourArmToBreakPinata.Play();

		SettingMaxDwing();

		// SettingStart, which opens the round, runs after the 3 s voice prompt; the coroutine is
		// kept so a reset can cancel it.
		delayMethod = DelayMethod(3.0f, () => {
			SettingStart();
		});
		StartCoroutine(delayMethod);
	}

	private void SettingMaxDwing()
	{
		// Integer Random.Range excludes its upper bound, so the target is 1, 2, 3 or 4.
		MAX_SWING = Random.Range (1, 5);
	}

	private void StageAction()
	{
		swingCounter++;
		
		Debug.Log("PLAY: swingCounter=" + swingCounter);
		// With MAX_SWING 4, swing 1 shows the right animation, swings 2 and 3 (at least MAX_SWING
		// - 2) show the left one, and swing 4 breaks the piñata and scores. With MAX_SWING 1 the
		// first swing breaks it.
		if (swingCounter == MAX_SWING) {
			PointUp();
			// Input stays blocked through the whole break sequence until YeaSoundCoroutine clears
			// it.
			isDisableInput = true;
			StartCoroutine(BreakPinataCoroutine());
		} else {

			if (swingCounter >= MAX_SWING - 2 && swingCounter != 0) {
				if (swingCounter <= MAX_SWING) {
					SwitchActiveAnimation(pinata_left[animationRandamIndex], pinata_right[animationRandamIndex], pinata_break[animationRandamIndex]);
					swingMissed.Play();
					// After a miss, swings stay blocked until SetIsDisableInput, StartUp or a
					// reset clears the flag.
					isDisableInput = true;
					StartCoroutine(DelayMethod(0.3f, () => {}));
				} else {
					// A count above the target restarts counting from zero.
					swingCounter = 0;
				}
			} else {
				SwitchActiveAnimation(pinata_right[animationRandamIndex], pinata_left[animationRandamIndex], pinata_break[animationRandamIndex]);
				swingMissed.Play();
				isDisableInput = true;
				StartCoroutine(DelayMethod(0.3f, () => {}));
			}
		}
	}

	private IEnumerator BreakPinataCoroutine()
	{
		// Each step finishes before the next: hit sound 0.3 s, break animation 1 s, pause 0.2 s,
		// cheer 0.5 s, then 1 s more in YeaSoundCoroutine, about 3 s before the next piñata can be
		// hit.
		yield return StartCoroutine(SwingPlayCoroutine());
		
		yield return StartCoroutine(BreakAnimationCoroutine());
		
		yield return StartCoroutine(ChangeTextCoroutine());
		
		yield return StartCoroutine(YeaSoundCoroutine());
	}

	private IEnumerator SwingPlayCoroutine()
	{
		swingHit.Play();
		yield return new WaitForSeconds(0.3f);
	}

	private IEnumerator BreakAnimationCoroutine()
	{
		SwitchActiveAnimation(pinata_break[animationRandamIndex], pinata_left[animationRandamIndex], pinata_right[animationRandamIndex]);

		yield return new WaitForSeconds(1.0f);
	}

	private IEnumerator ChangeTextCoroutine()
	{
		yield return new WaitForSeconds(0.2f);
	}

	private IEnumerator YeaSoundCoroutine()
	{
		yeahSound.Play();

		yield return new WaitForSeconds(0.5f);

		// After the cheer, the counter and input block are reset and the next piñata is chosen,
		// shown and given a new target.
		StartCoroutine(DelayMethod(1.0f, () => {
			swingCounter = 0;
			isDisableInput= false;

			pinata_break[animationRandamIndex].SetActive(false);
			SettingAnimationRandamIndex();
			pinata_break[animationRandamIndex].SetActive(true);

			directionText.text = "";

			SettingMaxDwing();
		}));

	}

	private void SwitchActiveAnimation(GameObject true_obj, GameObject false_obj1, GameObject false_obj2)
	{
		// The shown object needs an Animator; its trigger restarts the animation each time the
		// object is chosen.
		true_obj.SetActive(true);
		true_obj.GetComponent<Animator> ().SetTrigger ("trigger");

		false_obj1.SetActive(false);
		false_obj2.SetActive(false);
	}

	private void ViewReset()
	{
		startState = false;
		messageText.text = string.Empty;
		timerText.text = string.Empty;
		pointText.text = string.Empty;
		// Only the objects at the current index are hidden.
		pinata_left[animationRandamIndex].SetActive(false);
		pinata_right[animationRandamIndex].SetActive(false);
		pinata_break[animationRandamIndex].SetActive(false);
		
		isDisableInput = false;

		swingCounter = 0;
		gameTimer = GAME_TIME;
		
		descriptionView.SetActive(true);

		if (delayMethod != null) {
			StopCoroutine(delayMethod);
		}
		// A break sequence still running would show a new piñata after the reset; the shake wait
		// ends with it.
		StopAllCoroutines();
		shakeWaitState = false;
	}

	private void SettingStart()
	{
		startState = true;
		// Time and score reset here, so every round, including one restarted after the result,
		// scores from 0.
		gameTimer = GAME_TIME;

		pointIndex = 0;

		messageText.text = "Start";

		pinata_right[animationRandamIndex].SetActive(false);
		pinata_left[animationRandamIndex].SetActive(false);
		pinata_break[animationRandamIndex].SetActive(false);

		SettingAnimationRandamIndex();
		// A new piñata appears through its break object; the left and right objects show only
		// after a swing.
		pinata_break[animationRandamIndex].SetActive(true);

		StartCoroutine(DelayMethod(1.0f, () => {
			messageText.text = string.Empty;
		}));

		pointText.text = pointIndex.ToString();
	}

	private void PointUp()
	{
		pointIndex++;

		pointText.text = pointIndex.ToString();
	}
	
	private void ControlStateOfInput(GameObject obj)
	{
		if (obj.GetComponent<MovieClipBehaviour>().gameObject != null) {
			if(obj.GetComponent<MovieClipBehaviour>().gameObject.activeSelf == true) {
				if(obj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying == true) {
					isDisableInput = true;
				} else {
					isDisableInput = false;
				}
			} else {
				isDisableInput = false;
			}
		}
	}
	
	private void SettingRePlay()
	{
		messageText.text = string.Empty;
	}
	
	public void BackButtonDown ()
	{
		// Held state read by DetectingTap; BackButtonUp clears it.
		backButtonState = true;
	}
	
	public void BackButtonUp ()
	{
		backButtonState = false;
	}

	private IEnumerator DelayMethod(float waitTime, System.Action action)
	{
		// Runs the action once after waitTime seconds of scaled game time; stopping the coroutine
		// first cancels it.
		yield return new WaitForSeconds(waitTime);
		
		action();
	}
	
	private IEnumerator ShakeWait()
	{
		yield return new WaitForSeconds(0.5f);
		
		// A shake raised during the wait belongs to the swing already counted.
		StoryManager.pinataManager.shakeState = false;
		shakeWaitState = false;
	}

	/// <summary>
	/// Public hook that unblocks swings after a miss.
	/// </summary>
	public void SetIsDisableInput() {
		isDisableInput = false;
	}

	private void SettingAnimationRandamIndex()
	{
		animationRandamIndex = Random.Range(0, 1);
	}
}
