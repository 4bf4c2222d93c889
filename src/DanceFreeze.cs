/*
 * Runs the freeze-dance stage. A style's dancer clip, floor and backing track play until a random
 * timer freezes them under an ice block, and a second timer thaws them, over and over.
 * SettingAnimationView builds a style and arms the first freeze, the delayed music and the delayed
 * start of checks. SettingFreeze and SettingReStart then schedule each other through FreezeDance
 * and ReStartDance. A per-style coroutine keeps swapping the shown clip between the base clip and
 * random variants. When the band is in use, Process reads the shake flag and arm attitude kept by
 * DanceManager and plays a style sound for arm raises and lowerings.
 */
using UnityEngine;
using System.Collections;
using pumpkin.swf;
using System;
using UnityEngine.UI;

public class DanceFreeze : DanceBaseStage
{
	public GameObject descriptionView;
	public GameObject iceBlock;
	public GameObject discoFloor;
	public GameObject hiphopFloor;
	public GameObject countryFloor;

	/// <summary>
	/// Process reloads gameTimer to this while frozen and calm, so the first shaking frame longer
	/// than 0.01 s sets shakeState.
	/// </summary>
	private const float CHECK_TIMER_FREEZE_ON_INDEX = 0.01f;	// アニメーションが停止している時のチェック時間 
	private const float CHECK_TIMER_FREEZE_OFF_INDEX = 1f;	// アニメーションが再生している時のチェック時間
	private const float SHAKE_CHECK_WAITE = 0.7f;	// シェイクチェック

	/// <summary>
	/// The clip currently on screen; the random-loop coroutines replace it, and freeze, thaw and
	/// DelayAudioSourcePlay stop or play its movie clip.
	/// </summary>
	private GameObject setAnimationGameObject;

	/// <summary>
	/// Index 0 is each style's base clip; the loops pick variants 1–3 for hiphop and country and
	/// 1–4 for disco, so these arrays need at least 4, 5 and 4 entries.
	/// </summary>
	public GameObject[] hiphopAnimations;
	public GameObject[] discoAnimations;
	public GameObject[] countryAnimations;

	public Image hiphopButtonImage;
	public Image discoButtonImage;
	public Image cuntryButtonImage;

	public Sprite hiphopFloorSprite;
	public Sprite discoFloorSprite;
	public Sprite countryFloorSprite;

	public Sprite hiphopButtonSprite;
	public Sprite selectHiphopButtonSprite;

	public Sprite discoButtonSprite;
	public Sprite selectDiscoButtonSprite;

	public Sprite cuntryButtonSprite;
	public Sprite selectCuntryButtonSprite;

	public AudioSource bgmAudioSource;
	public AudioSource vocalAudioSource;
	public AudioSource moveAudioSource;
	public AudioSource effectAudioSource;

	public AudioClip hiphopAudioClip;
	public AudioClip discoAudioClip;
	public AudioClip countryAudioClip;

	public AudioClip letsDanceAudioClip;

	public AudioClip danceAudioClip;
	public AudioClip freezeAudioClip;
	public AudioClip HipHopClapAudioClip;
	public AudioClip HipHopScratchAudioClip;
	public AudioClip DiscoWobbleAudioClip;
	public AudioClip DiscoLaserAudioClip;
	public AudioClip CountrySpringAudioClip;
	public AudioClip CountryChickenAudioClip;
	public AudioClip iceFreezingAudioClip;

	/// <summary>
	/// 0 while the base clip shows, otherwise the chosen variant; SettingAnimationView resets it to
	/// 0.
	/// </summary>
	private int randomLoopIndex;
	private AnimationState animationState;
	/// <summary>
	/// Countdown in seconds that Process uses to debounce shake changes; SettingFreeze and
	/// SettingReStart reseed it.
	/// </summary>
	private float gameTimer;

	private bool freezeState;
	/// <summary>
	/// Set for SHAKE_CHECK_WAITE seconds after each freeze or thaw; Process does nothing while it
	/// is set.
	/// </summary>
	private bool shakeWaitState;
	private bool shakeState;
	/// <summary>
	/// False until DelayCheckStart fires 3 s after a style is set up; Process returns early until
	/// then.
	/// </summary>
	private bool delayCheckState;

	/// <summary>
	/// Latch so one arm raise or lowering plays one sound; cleared only when the arm reports Base.
	/// </summary>
	private bool moveVerticalAudioState;
	private bool moveHorizontallAudioState;

	private bool descriptionState;

	/// <summary>
	/// Handles of started coroutines, kept so StopCoroutine can end that same running instance.
	/// </summary>
	IEnumerator shakeCheck;
	IEnumerator resetShakeCheckState;
	IEnumerator freezeDance;
	IEnumerator reStartDance;
	IEnumerator delayAudioSourcePlay;
	IEnumerator randomLoopAnimation;
	IEnumerator delayCheckStart;

	private enum AnimationState
	{
		hiphop,
		disco,
		country
	}

	private enum Follow
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		BASE
	}

	// Use this for initialization
	void Start ()
	{
		Initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The base class runs first each frame. ProcesStart then waits for the description view to
		// be hidden before StartUp, and Processing hands the frame to Process.
		base.Process ();

		switch(Status)
		{
		case DanceStoryManager.StageStatus.ProcesStart:
			if(!descriptionView.activeSelf)
			{
				StartUp();
			}
			break;
		case DanceStoryManager.StageStatus.Processing:
			Process();
			break;
		}
	}

	/// <summary>
	/// Called by DanceSelect when the story leaves this stage and by DanceStoryManager.Reset.
	/// </summary>
	public override void Reset() 
	{
		ResetView ();
	}

	public override DanceBaseStage ProcessStart(DanceStoryManager.StoryStage currentStage)
	{
		// The entry is the stage being left. The move is accepted only once that stage has marked
		// itself Completed; a null return tells the Stage setter to ignore the request.
		var previousStage = StoryManager.Stages[currentStage];

		if(previousStage.Status == DanceStoryManager.StageStatus.Completed)
		{
			previousStage.Status = DanceStoryManager.StageStatus.Idling;
			
			Status = DanceStoryManager.StageStatus.ProcesStart;

			// Shows the first hiphop clip paused at frame 0 behind the description until StartUp
			// builds the style.
			hiphopAnimations [0].SetActive (true);

			hiphopAnimations [0].GetComponent<MovieClipBehaviour> ().movieClip.gotoAndStop(0);

			// When the description is showing it runs first, and Update holds StartUp until the
			// view is hidden.
			if(descriptionView.activeSelf)
			{
				descriptionView.GetComponent<DescriptionManager>().StartDescription();
			}

			return this;
		}

		return null;
	}

	protected override void StartUp()
	{
		// Runs once per entry: SettingStart builds hiphop, then Processing sends later frames to
		// Process.
		SettingStart ();

		Status = DanceStoryManager.StageStatus.Processing;
	}

	protected override void Process()
	{
		// Nothing is checked before DelayCheckStart has fired, nor during the wait after each
		// freeze or thaw.
		if(!delayCheckState || shakeWaitState)
		{
			return;
		}

		if (CommonManager.GetUsingRenvevex ())
		{
			// While dancing, shakeState stays true until the band has been calm for 1 s. Each
			// shaking frame reloads the timer, so with 0.25 s frames, four calm frames in a row
			// clear it.
			if(!freezeState)
			{
				if(!StoryManager.danceManager.shakeStateFreeze)		// シェイクしていない状態
				{
					gameTimer -= Time.deltaTime;
					
					if(gameTimer <= 0)
					{
						gameTimer = 0;
						shakeState = false;
					}
				}
				else												//シェイク状態の場合
				{
					gameTimer = CHECK_TIMER_FREEZE_OFF_INDEX;
					shakeState = true;
				}

				CheckInstruction();
			}
			else
			{
				// While frozen the roles swap: calm frames reload 0.01 s, and shaking must outlast
				// it to set shakeState.
				if(!StoryManager.danceManager.shakeStateFreeze)		// シェイクしていない状態
				{
					gameTimer = CHECK_TIMER_FREEZE_ON_INDEX;
					shakeState = false;
				}
				else												//シェイク状態の場合
				{
					gameTimer -= Time.deltaTime;
					
					if(gameTimer <= 0)
					{
						gameTimer = 0;
						shakeState = true;
					}
				}

				CheckInstruction();
			}
		}
	}

	public void BackButtonClick()
	{
		// Completed must be set before Stage so the select stage's ProcessStart accepts the move;
		// that call also resets this stage.
		StoryManager.viewAnimator.SetInteger("viewState", 1);
		StoryManager.viewAnimator.SetTrigger("trigger");
		
		Status = DanceStoryManager.StageStatus.Completed;
		StoryManager.Stage = DanceStoryManager.StoryStage.Select;
	}

	public void HiphopChangeButtonClick()
	{
		// ResetButtonImage also hides the ice block, so switching style mid-freeze clears it.
		ResetButtonImage ();

		hiphopButtonImage.sprite = selectHiphopButtonSprite;
		animationState = AnimationState.hiphop;

		SettingAnimationView ();
	}

	public void DiscoChangeButtonClick()
	{
		ResetButtonImage ();
		
		discoButtonImage.sprite = selectDiscoButtonSprite;
		animationState = AnimationState.disco;

		SettingAnimationView ();
	}

	public void CountryChangeButtonClick()
	{
		ResetButtonImage ();
		
		cuntryButtonImage.sprite = selectCuntryButtonSprite;
		animationState = AnimationState.country;

		SettingAnimationView ();
	}

	private void ResetView()
	{
		// freezeState true and delayCheckState false leave Process idle until the next setup.
		freezeState = true;
		delayCheckState = false;

		iceBlock.SetActive (false);

		ResetAnimationView ();

		ResetButtonImage ();

		// Ends the loop, freeze, thaw, music-delay and shake coroutines that were started with
		// stored handles.
		StopCoroutines ();

		bgmAudioSource.Stop ();

		// Shown again so the next entry runs the description before StartUp.
		descriptionView.SetActive (true);
	}

	private void StopCoroutines()
	{
		if (shakeCheck != null) 
		{
			StopCoroutine (shakeCheck);		
		}
		
		if (resetShakeCheckState != null) 
		{
			StopCoroutine (resetShakeCheckState);		
		}
		
		if (freezeDance != null) 
		{
			StopCoroutine (freezeDance);		
		}
		
		if (reStartDance != null) 
		{
			StopCoroutine (reStartDance);		
		}

		if (randomLoopAnimation != null) 
		{
			StopCoroutine (randomLoopAnimation);
		}

		if (delayAudioSourcePlay != null) 
		{
			StopCoroutine (delayAudioSourcePlay);
		}
	}

	// 開始時のセッティング
	private void SettingStart()
	{
		// Each entry starts on hiphop with its button shown as selected.
		animationState = AnimationState.hiphop;

		SettingAnimationView ();

		hiphopButtonImage.sprite = selectHiphopButtonSprite;


		if (CommonManager.GetUsingRenvevex ()) 
		{
			// CheckShake only waits 0.5 s per pass with no other effect; StopCoroutines ends it.
			shakeCheck = CheckShake ();
			
			StartCoroutine (shakeCheck);
		}
	}

	// フリーズダンスのセッティング
	private void SettingFreeze()
	{
		// The freeze lasts 3–6 whole seconds, since the int overload of Random.Range never returns
		// its upper bound.
		int setRandomIndex = UnityEngine.Random.Range (3, 7);

		iceBlock.SetActive (true);
		
		effectAudioSource.PlayOneShot (iceFreezingAudioClip);
		effectAudioSource.PlayOneShot (freezeAudioClip);

		freezeState = true;
		shakeState = false;
		
		gameTimer = CHECK_TIMER_FREEZE_ON_INDEX;
		
		// The clip is stopped and the track paused rather than stopped, so SettingReStart's Play
		// resumes it where it left off.
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.stop ();
		bgmAudioSource.Pause ();
		
		freezeDance = FreezeDance (setRandomIndex);
		
		StartCoroutine (freezeDance);

		// Blocks Process until ShakeWait clears this flag 0.7 s later.
		shakeWaitState = true;

		StartCoroutine (ShakeWait ());
	}

	private void SettingReStart()
	{
		// Dancing lasts 4–8 whole seconds before the next freeze.
		int setRandomIndex = UnityEngine.Random.Range (4, 9);
		
		iceBlock.SetActive (false);
		
		effectAudioSource.PlayOneShot (danceAudioClip);
		
		freezeState = false;
		shakeState = true;
		
		// A calm band must stay calm for this full second before Process clears shakeState.
		gameTimer = CHECK_TIMER_FREEZE_OFF_INDEX;
		
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.play ();
		bgmAudioSource.Play ();
		
		reStartDance = ReStartDance (setRandomIndex);
		
		StartCoroutine (reStartDance);

		shakeWaitState = true;

		StartCoroutine (ShakeWait ());
	}

	// アニメーションビューのセッティング
	private void SettingAnimationView()
	{
		// Tears down the previous style first, stopping its music, clips, floor, loop and timers,
		// so only one cycle runs.
		bgmAudioSource.Stop ();

		ResetAnimationView ();

		ResetFloor ();
		
		if (randomLoopAnimation != null) {
			StopCoroutine(randomLoopAnimation);		
		}
		
		if (freezeDance != null) {
			StopCoroutine(freezeDance);		
		}
		
		if (reStartDance != null) {
			StopCoroutine(reStartDance);		
		}

		// The previous style's shake-check delay and its clearing loop stop too, so neither runs
		// alongside the new style's.
		if (delayCheckStart != null) {
			StopCoroutine(delayCheckStart);
		}

		if (resetShakeCheckState != null) {
			StopCoroutine(resetShakeCheckState);
		}

		// Each style starts from its base clip at index 0.
		randomLoopIndex = 0;
		
		switch (animationState) {
		case AnimationState.hiphop:
			
			setAnimationGameObject = hiphopAnimations [randomLoopIndex];
			
			// ランダムループアニメーションのスタート
			randomLoopAnimation = RandomLoopHiphopAnimation ();

			StartCoroutine (randomLoopAnimation);

			bgmAudioSource.clip = hiphopAudioClip;
			hiphopFloor.SetActive(true);
			break;
			
		case AnimationState.disco:
			
			setAnimationGameObject = discoAnimations [randomLoopIndex];
			
			// ランダムループアニメーションのスタート
			randomLoopAnimation = RandomLoopDiscoAnimation ();

			StartCoroutine (randomLoopAnimation);

			bgmAudioSource.clip = discoAudioClip;
			
			discoFloor.SetActive(true);
			break;
			
		case AnimationState.country:
			
			setAnimationGameObject = countryAnimations [randomLoopIndex];
			
			// ランダムループアニメーションのスタート
			randomLoopAnimation = RandomLoopCountryAnimation ();
			
			StartCoroutine (randomLoopAnimation);
			
			bgmAudioSource.clip = countryAudioClip;
			
			countryFloor.SetActive(true);
			break;
		}
		
		setAnimationGameObject.SetActive (true);
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.gotoAndStop (0);

		// Starts in the dancing state with checks held off. The clip stays paused at frame 0 until
		// DelayAudioSourcePlay plays it 1 s later.
		shakeState = true;
		freezeState = false;
		delayCheckState = false;

		// The first freeze comes after 6 or 7 seconds.
		int randomIndex = UnityEngine.Random.Range (6, 8);
		
		reStartDance = ReStartDance (randomIndex);
		
		StartCoroutine (reStartDance);

		delayAudioSourcePlay = DelayAudioSourcePlay ();

		StartCoroutine (delayAudioSourcePlay);

		// It sets delayCheckState after 3 s; the next style change stops it.
		delayCheckStart = DelayCheckStart ();

		StartCoroutine (delayCheckStart);
	}

	private void ResetAnimationView()
	{
		// Hides every clip of all three styles, whichever was shown.
		foreach(GameObject animation in hiphopAnimations)
		{
			animation.SetActive(false);
		}

		foreach(GameObject animation in discoAnimations)
		{
			animation.SetActive(false);
		}

		foreach(GameObject animation in countryAnimations)
		{
			animation.SetActive(false);
		}
	}

	private void ResetButtonImage()
	{
		hiphopButtonImage.sprite = hiphopButtonSprite;
		discoButtonImage.sprite = discoButtonSprite;
		cuntryButtonImage.sprite = cuntryButtonSprite;
		
		iceBlock.SetActive (false);
	}

	private void ResetFloor()
	{
		hiphopFloor.SetActive(false);
		discoFloor.SetActive (false);
		countryFloor.SetActive (false);
	}
	
	private void CheckInstruction()
	{
		// A move sound still playing blocks new ones, so movements during it are ignored.
		if(moveAudioSource.isPlaying)
		{
			return;
		}

		// After Up has latched, going straight to Down plays nothing; the arm must report Base
		// first.
		if(!moveVerticalAudioState)
		{
			// 上下の動き UP
			if(StoryManager.danceManager.shakeStateFreeze)
			{
				// A sound needs both a shake and an Up or BaseUp attitude; the current style picks
				// the clip.
				if(StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Up || StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.BaseUp)
				{
					if(animationState == AnimationState.hiphop)
					{	
						moveAudioSource.clip = HipHopClapAudioClip;
						moveAudioSource.Play();
					}
					
					if(animationState == AnimationState.disco)
					{	
						moveAudioSource.clip = DiscoLaserAudioClip;
						moveAudioSource.Play();
					}
					
					if(animationState == AnimationState.country)
					{	
						moveAudioSource.clip = CountryChickenAudioClip;
						moveAudioSource.Play();
					}

					moveVerticalAudioState = true;
				}
			}

			// 上下の動き　DOWN
			if(StoryManager.danceManager.shakeStateFreeze)
			{
				if(StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Down || StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.BaseDown)
				{
					if(animationState == AnimationState.hiphop)
					{	
						moveAudioSource.clip = HipHopScratchAudioClip;
						moveAudioSource.Play();
					}
					
					if(animationState == AnimationState.disco)
					{	
						moveAudioSource.clip = DiscoWobbleAudioClip;
						moveAudioSource.Play();
					}
					
					if(animationState == AnimationState.country)
					{	
						moveAudioSource.clip = CountrySpringAudioClip;
						moveAudioSource.Play();
					}
					
					moveVerticalAudioState = true;
				}
			}
		}

		if(StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Base)
		{
			moveVerticalAudioState = false;
		}
	}

	private IEnumerator RandomLoopHiphopAnimation()
	{
		// The wait comes before polling, so a clip is shown for at least 1.1 s before it can be
		// swapped.
		yield return new WaitForSeconds (1.1f);
		
		// Polls each frame until the clip reaches its last frame; a clip stopped by a freeze off
		// its last frame holds the swap until it plays again.
		while (setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getCurrentFrame () != setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getTotalFrames ()) 
		{
			yield return null;
		}
		
		yield return null;
		
		// Alternates between the base clip and variants: from 0 it picks 1–3, and from any variant
		// it returns to 0.
		if (randomLoopIndex == 0) {
			randomLoopIndex = UnityEngine.Random.Range (1, 4);						
		}
		else
		{
			randomLoopIndex = 0;
		}
		
		setAnimationGameObject.SetActive (false);
		setAnimationGameObject = hiphopAnimations[randomLoopIndex];
		
		setAnimationGameObject.SetActive (true);
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.gotoAndPlay (0);
		
		// Starts a fresh instance and stores its handle, so StopCoroutine reaches the loop now
		// running.
		randomLoopAnimation = RandomLoopHiphopAnimation ();
		StartCoroutine (randomLoopAnimation);
	}
	
	private IEnumerator RandomLoopDiscoAnimation()
	{
		yield return new WaitForSeconds (1.1f);
		
		while (setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getCurrentFrame () != setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getTotalFrames ()) 
		{
			yield return null;
		}
		
		yield return null;

		if (randomLoopIndex == 0) {
				// Disco has one more variant, so it picks from 1–4.
				randomLoopIndex = UnityEngine.Random.Range (1, 5);						
		}
		else
		{
			randomLoopIndex = 0;
		}
		
		setAnimationGameObject.SetActive (false);
		setAnimationGameObject = discoAnimations[randomLoopIndex];
		
		setAnimationGameObject.SetActive (true);
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.gotoAndPlay (0);
		
		randomLoopAnimation = RandomLoopDiscoAnimation ();
		StartCoroutine (randomLoopAnimation);
	}
	
	private IEnumerator RandomLoopCountryAnimation()
	{
		yield return new WaitForSeconds (1.1f);
		
		while (setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getCurrentFrame () != setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.getTotalFrames ()) 
		{
			yield return null;
		}
		
		yield return null;
		
		if (randomLoopIndex == 0) {
				randomLoopIndex = UnityEngine.Random.Range (1, 4);						
		}
		else
		{
			randomLoopIndex = 0;
		}
		
		setAnimationGameObject.SetActive (false);
		setAnimationGameObject = countryAnimations[randomLoopIndex];
		
		setAnimationGameObject.SetActive (true);
		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.gotoAndPlay (0);
		
		randomLoopAnimation = RandomLoopCountryAnimation ();
		StartCoroutine (randomLoopAnimation);
	}

	private IEnumerator DelayCheckStart()
	{
		yield return new WaitForSeconds (3f);

		delayCheckState = true;

		// Without the band, ResetShakeCheckState clears shakeState every 2 s instead of Process
		// driving it.
		if(!CommonManager.GetUsingRenvevex())
		{
			resetShakeCheckState = ResetShakeCheckState ();
			
			StartCoroutine (resetShakeCheckState);
		}

	}

	private IEnumerator FreezeDance(int index)
	{
		// The int is used as whole seconds; then the dancer thaws, and SettingReStart schedules
		// the next freeze.
		yield return new WaitForSeconds (index);
		
		SettingReStart ();
	}
	
	private IEnumerator ReStartDance(int index)
	{
		// When the dancing time runs out, SettingFreeze freezes the dancer and schedules the thaw.
		yield return new WaitForSeconds (index);
		
		SettingFreeze ();
	}
	
	private IEnumerator CheckShake()
	{
		while (true) 
		{
			yield return new WaitForSeconds (0.5f);
		}
	}

	private IEnumerator ShakeWait()
	{
		yield return new WaitForSeconds (SHAKE_CHECK_WAITE);

		shakeWaitState = false;
	}

	private IEnumerator ResetShakeCheckState()
	{
		while (true) 
		{
			// Leaves shakeState alone during the wait after a freeze or thaw.
			if(!shakeWaitState)
			{
				shakeState = false;
			}

			yield return new WaitForSeconds(2f);
		}
	}

	private IEnumerator DelayAudioSourcePlay()
	{
		// Music and movement start together 1 s after setup; the lets-dance cue plays only when
		// the band is used.
		yield return new WaitForSeconds (1f);

		bgmAudioSource.Play ();
		
		if (CommonManager.GetUsingRenvevex ()) 
		{
			effectAudioSource.PlayOneShot(letsDanceAudioClip);
		}

		setAnimationGameObject.GetComponent<MovieClipBehaviour> ().movieClip.play ();
	}
}
