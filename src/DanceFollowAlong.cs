/*
 * Runs a follow-along game: the player copies random direction prompts, either by arm pose from
 * danceManager when CommonManager.GetUsingRenvevex is true or by swipes otherwise. ProcessStart
 * starts the stage once the previous stage has completed. Update then calls StartUp once
 * descriptionView is inactive, and StartUp picks the BGM and switches to Processing. From then on,
 * each bar change reported by Music shows a new prompt, and a match counts one clear; ten clears
 * open a completion view. Leaving the completion view by tap, shake or timeout counts a round and
 * raises BGM pitch. ResetView returns counters, audio and views to their start state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using static MoffPlugin;
using pumpkin.swf;

public class DanceFollowAlong : DanceBaseStage
{
	/****************************************************************************
	 * フォローする行動
	 ****************************************************************************/
	private enum Follow
	{
		/// <summary>
		/// UP to RIGHT are 0–3: they index followAnimations and are the only values SettingRePlay
		/// draws; BASE means no direction and is never drawn.
		/// </summary>
		UP,
		DOWN,
		LEFT,
		RIGHT,
		BASE
	};
	
	/****************************************************************************
	 * フェーズモード
	 ****************************************************************************/
	private enum Mode
	{
		/// <summary>
		/// READY lasts one bar change: it plays the intro line and switches to PLAY.
		/// </summary>
		READY,
		PLAY
	};
	
	/****************************************************************************
	 * フォローする数
	 ****************************************************************************/
	private const int FOLLOW_MAXCOUNT = 10;
	
	/****************************************************************************
	 * 次のステージにいける数
	 ****************************************************************************/
	private const int SUCCESS_MAXCOUNT = 5;

	/****************************************************************************
	 * 説明画面のオブジェクト
	 ****************************************************************************/
	public GameObject descriptionView;

	/****************************************************************************
	 * 完成画面のオブジェクト
	 ****************************************************************************/
	public GameObject completionView;

	/****************************************************************************
	 * フォローする指示のアニメーションオブジェクト
	 ****************************************************************************/
	public GameObject[] followAnimations;

	/****************************************************************************
	 * チェックマークのアニメーションオブジェクト
	 ****************************************************************************/
	public GameObject checkMarkAnimation;

	/****************************************************************************
	 * フォローする指示を格納するイメージ
	 ****************************************************************************/
	public Image followImage;

	/****************************************************************************
	 * 完成の際に表示するイメージ
	 ****************************************************************************/
	public Image completionImage;
	
	/****************************************************************************
		* ↑のスプライト
	 ****************************************************************************/
	public Sprite arrowUpSprite;
	
	/****************************************************************************
	 * ↓のスプライト
	 ****************************************************************************/
	public Sprite arrowDownSprite;
	
	/****************************************************************************
	 * →のスプライト
	 ****************************************************************************/
	public Sprite arrowLeftSprite;
	
	/****************************************************************************
	 * ←のスプライト
	 ****************************************************************************/
	public Sprite arrowRightSprite;
	
	/****************************************************************************
		* 何も無いときのスプライト
	 ****************************************************************************/
	public Sprite clearSprite;
	
	/****************************************************************************
	 * 完成イメージのスプライト
	 ****************************************************************************/
	public Sprite[] completionSprites;
	
	/****************************************************************************
	 *  BGMのAudioSource
	 ****************************************************************************/
	public AudioSource bgmAudioSource;
	
	/****************************************************************************
	 * ボーカルのAudioSource
	 ****************************************************************************/
	public AudioSource vocalAudioSource;
	
	/****************************************************************************
	 * SEのAudioSource
	 ****************************************************************************/
	public AudioSource effectAudioSource;

	/****************************************************************************
		* bluesのAudioClip
	 ****************************************************************************/
	public AudioClip bluesLoopAudioClip;

	/****************************************************************************
	 * genericのAudioClip
	 ****************************************************************************/
	public AudioClip genericLoopAudioClip;

	/****************************************************************************
	 * 「Ready to dance follow me」のAudioClip
	 ****************************************************************************/
	public AudioClip readyToDanceFollowmeAudioClip;

	/****************************************************************************
	 * 「Lets go left」のAudioClip
	 ****************************************************************************/
	public AudioClip letsGoLeftAudioClip;

	/****************************************************************************
		* 「Lets go right」のAudioClip
	 ****************************************************************************/
	public AudioClip letsGoRightAudioClip;
	
	/****************************************************************************
	 * 「Lets go up」のAudioClip
	 ****************************************************************************/
	public AudioClip letsGoUpAudioClip;
	
	/****************************************************************************
	 * 「Lets go down」のAudioClip
	 ****************************************************************************/
	public AudioClip letsGoDownAudioClip;
	
	/****************************************************************************
	 * 「Swip left」のAudioClip
	 ****************************************************************************/
	public AudioClip swipLeftAudioClip;
	
	/****************************************************************************
		* 「Swip right」のAudioClip
	 ****************************************************************************/
	public AudioClip swipRightAudioClip;
	
	/****************************************************************************
		* 「Swip up」のAudioClip
	 ****************************************************************************/
	public AudioClip swipUpAudioClip;
	
	/****************************************************************************
		* 「Swip down」のAudioClip
	 ****************************************************************************/
	public AudioClip swipDownAudioClip;
	
	/****************************************************************************
	 * 「Here we go」のAudioClip
	 ****************************************************************************/
	public AudioClip herewegoAudioClip;
	
	/****************************************************************************
	 * 「Nice」のAudioClip
	 ****************************************************************************/
	public AudioClip niceAudioClip;
	
	/****************************************************************************
	 * 「Great! yon did it」のAudioClip
	 ****************************************************************************/
	public AudioClip greatAudioClip;
	
	/****************************************************************************
	 * 「So Close」のAudioClip
	 ****************************************************************************/
	public AudioClip soCloseAudioClip;
	
	/****************************************************************************
	 * 「Almost」のAudioClip
	 ****************************************************************************/
	public AudioClip almostAudioClip;
	
	/****************************************************************************
	 * 「CheckMarkDingの音」のAudioClip
	 ****************************************************************************/
	public AudioClip checkMarkDingAudioClip;

	/****************************************************************************
	 * 「You did it」のAudioClip
	 ****************************************************************************/
	public AudioClip youDidItAudioClip;

	/****************************************************************************
	 * 「チェリンの音」のAudioClip
	 ****************************************************************************/
	public AudioClip cherringAudioClip;

	/****************************************************************************
	 * クリアするたびに1したインクリメントしていく
	 * これが10になると成功画面に移行する
	 ****************************************************************************/
	private int clearCount;

	/****************************************************************************
	 * 成功する間隔を管理する
	 ****************************************************************************/
	private int successCount;

	/****************************************************************************
	 * フリックの開始時間
	 ****************************************************************************/
	private float fingerStartTime = 0.0f;
	
	/****************************************************************************
	 * フリックの開始場所
	 ****************************************************************************/
	private Vector2 fingerStartPos = Vector2.zero;
	
	/****************************************************************************
	 * フリック判定に使う最小距離
	 ****************************************************************************/
	private float minSwipeDist = 50f;
	
	/****************************************************************************
	 * フリック判定に使う最大時間
	 ****************************************************************************/
	private float maxSwipeTime = 0.5f;

	/****************************************************************************
	 * フォロー判定用フラグ
	 ****************************************************************************/
	private bool followCheckState;

	/****************************************************************************
	 * タッチをはじくフラグ
	 ****************************************************************************/
	private bool touchState;
	
	/****************************************************************************
	 * ひとつ飛ばして判定する
	 ****************************************************************************/
	private bool waitOneStep;
	
	/****************************************************************************
	 * 完成画面の状態
	 ****************************************************************************/
	private bool completionViewState;

	/****************************************************************************
		* スワイプ状態
	 ****************************************************************************/
	private bool isSwipe;

	/****************************************************************************
	 * BGM切り替え判定用フラグ
	 ****************************************************************************/
	private bool bgmChangeState;
	
	/****************************************************************************
	 * フォローする指示
	 ****************************************************************************/
	private Follow follow;

	/****************************************************************************
	 * 一回前のフォローする指示を記録してある
	 ****************************************************************************/
	private Follow oneBeforeFollow;

	/****************************************************************************
	 * フォローステージのコルーチン用変数
	 ****************************************************************************/
	private IEnumerator delayAudioSourcePlay;
	/// <summary>
	/// Handle of the running CompletionViewOpen, kept so ResetView and the completion-view buttons
	/// can stop it before its timeout fires.
	/// </summary>
	private IEnumerator completionViewOpen;

	/****************************************************************************
	 * フォローステージのモード
	 ****************************************************************************/
	private Mode mode;

	// Use this for initialization
	private void Start()
	{
		// Fills StoryManager, which ProcessStart, Process and every check below read.
		this.Initialize ();

		// Holds the check-mark clip still until a match plays it.
		checkMarkAnimation.GetComponent <MovieClipBehaviour>().movieClip.stop ();
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Calls the base class's empty virtual Process, not the override below.
		base.Process ();

		switch (this.Status) {
		// StartUp waits until descriptionView is inactive; it sets Processing, so it runs once per
		// start.
		case DanceStoryManager.StageStatus.ProcesStart:
			if (!descriptionView.activeSelf) {
				this.StartUp ();
			}
			break;
		case DanceStoryManager.StageStatus.Processing:
			Process ();
			break;
		}
	}

	/// <summary>
	 /// リセットする
	 /// </summary>
	public override void Reset() {
		// Only restores views, counters and audio and reopens the description; Status is left as
		// it is.
		ResetView ();
	}

	/// <summary>
	 /// ステージをスタートさせる
	 /// </summary>
	public override DanceBaseStage ProcessStart(DanceStoryManager.StoryStage currentStage) {
		// Looks up the stage being left; this stage starts only if that stage has Completed.
		var previousStage = StoryManager.Stages[currentStage];

		if(previousStage.Status == DanceStoryManager.StageStatus.Completed)
		{
			// 遷移してきたステージのステータスをIdlingにする
			previousStage.Status = DanceStoryManager.StageStatus.Idling;

			// ステージ開始
			this.Status = DanceStoryManager.StageStatus.ProcesStart;

			// ResetView shows descriptionView, so after a reset the description is restarted here.
			if(descriptionView.activeSelf == true)
			{
				descriptionView.GetComponent<DescriptionManager>().StartDescription();
			}

			// The last follow animation is the idle display before the first prompt and after each
			// completion view.
			followAnimations[followAnimations.Length - 1].SetActive(true);

			return this;
		}
		// null tells the caller this stage did not start, and Status stays unchanged.
		return null;
	}

	/// <summary>
	 /// ステージ開始時の準備をする
	 /// </summary>
	protected override void StartUp() {
		// READY makes the next bar play the intro. BASE lets the first random pick be any of the
		// four directions, because SettingRePlay rejects only a repeat of follow.
		mode = Mode.READY;
		follow = Follow.BASE;
		// Leaving ProcesStart stops Update from calling StartUp again.
		this.Status = DanceStoryManager.StageStatus.Processing;

		//BGMを交互に切り替える
		if (bgmChangeState) {
			bgmChangeState = false;
			bgmAudioSource.clip = bluesLoopAudioClip;
		} else {
			bgmChangeState = true;
			bgmAudioSource.clip = genericLoopAudioClip;
		}

		// BGM starts one second after StartUp; the handle lets ResetView cancel a start that is
		// still pending.
		delayAudioSourcePlay = DelayAudioSourcePlay ();
		StartCoroutine (delayAudioSourcePlay);
	}

	/// <summary>
	 /// 状態をリセットする
	 /// </summary>
	private void ResetView() {

		//変数のリセット
		successCount = 0;
		// mode and bgmChangeState are left alone here; StartUp sets mode again on the next start.
		clearCount = 0;

		// Undoes the pitch that CompletionViewNextStep raised.
		bgmAudioSource.pitch = 1.0f;

		followCheckState = false;
		waitOneStep = false;
		completionViewState = false;

		oneBeforeFollow = Follow.BASE;

		//アニメーションを止める
		checkMarkAnimation.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop (0);

		//色々非表示
		ResetFollowImagesView();

		//色々止める
		bgmAudioSource.Stop();

		foreach (var animation in followAnimations) {
			animation.SetActive (false);
		}
		// Stops a pending BGM start and a running completion sequence so neither acts after the
		// reset; the null checks cover a reset before either coroutine was ever started.
		if(delayAudioSourcePlay != null)
			StopCoroutine (delayAudioSourcePlay);
		if(completionViewOpen != null)
			StopCoroutine (completionViewOpen);
		
		//説明画面オープン
		descriptionView.SetActive (true);
	}

	/// <summary>
	 /// フォローする指示の状態をリセットする
	 /// </summary>
	private void ResetFollowImagesView() {
	
		foreach (var animation in followAnimations) {
			animation.SetActive(false);
		}
		// clearSprite blanks the prompt image between prompts.
		followImage.sprite = clearSprite;
	}

	/// <summary>
	 /// フォローするものをランダムに決める
	 /// </summary>
	private void SettingRePlay() {
		// Integer Random.Range excludes its upper bound, so draws are 0–3 and never BASE. The loop
		// redraws until the pick differs from the current prompt, so no direction repeats twice in
		// a row. Example: follow is LEFT, so a draw of LEFT is rejected and a draw of UP is kept.
		Follow _follow = (Follow)Random.Range (0, 4);
		for(;_follow == follow;_follow = (Follow)Random.Range (0, 4));

		follow = _follow;

		// Setting both attitudes to Base makes CheckInstruction report BASE until they change
		// again, so a pose held from the last prompt does not match at once.
		StoryManager.danceManager.armHorizontalAttitudeType = ArmHorizontalAttitudeType.Base;
		StoryManager.danceManager.armVerticalAttitudeType = ArmVerticalAttitudeType.Base;
		
		// Rewinds the check mark and hides the old prompt before SettingFollowImagesView shows the
		// new one.
		checkMarkAnimation.GetComponent <MovieClipBehaviour> ().movieClip.gotoAndStop (0);
		ResetFollowImagesView ();
	}
	
	/// <summary>
	 /// フォローするものをステージ上に表示する
	 /// </summary>
	private void SettingFollowImagesView() {
		// follow's enum value is the array index, so followAnimations needs UP, DOWN, LEFT and
		// RIGHT at indices 0–3.
		followAnimations[(int)follow].SetActive (true);
		followAnimations [(int)follow].GetComponent <MovieClipBehaviour> ().movieClip.gotoAndPlay (0);
		// Also plays the spoken prompt and sets the arrow sprite.
		SettingFollowImage (followImage, follow);
	}
	
	/// <summary>
	 /// ステージ上に成功画像を表示する
	 /// </summary>
	private void SettingOkImagesView() {
		// The ding and check-mark clip play together; StopAnimation then freezes the clip on frame
		// 15.
		effectAudioSource.PlayOneShot (checkMarkDingAudioClip);
		checkMarkAnimation.GetComponent <MovieClipBehaviour> ().movieClip.play ();
		StartCoroutine (StopAnimation());
	}
	
	/// <summary>
	 /// ステージ上に表示するものを決める
	 /// </summary>
	private void SettingFollowImage(Image image, Follow follw) {
		// The voice line depends on CommonManager.GetUsingRenvevex: true plays the "Lets go" clips
		// and false plays the "Swip" clips. BASE has no case and changes nothing.
		switch (follw) {
		case Follow.UP:
			//モフライブラリを使ってるかどうか
			if (CommonManager.GetUsingRenvevex ()) {
				vocalAudioSource.PlayOneShot (letsGoUpAudioClip);
			} else {
				vocalAudioSource.PlayOneShot (swipUpAudioClip);
			}
			image.sprite = arrowUpSprite;
			break;
		case Follow.DOWN:
			if (CommonManager.GetUsingRenvevex ()) {
				vocalAudioSource.PlayOneShot (letsGoDownAudioClip);
			} else {
				vocalAudioSource.PlayOneShot (swipDownAudioClip);
			}
			image.sprite = arrowDownSprite;
			break;
		case Follow.RIGHT:
			if (CommonManager.GetUsingRenvevex ()) {
				vocalAudioSource.PlayOneShot (letsGoRightAudioClip);
			} else {
				vocalAudioSource.PlayOneShot (swipRightAudioClip);
			}
			image.sprite = arrowRightSprite;
			break;
		case Follow.LEFT:
			if (CommonManager.GetUsingRenvevex ()) {
				vocalAudioSource.PlayOneShot (letsGoLeftAudioClip);
			} else {
				vocalAudioSource.PlayOneShot (swipLeftAudioClip);
			}
			image.sprite = arrowLeftSprite;
			break;
		}
	}
	
	/// <summary>
	 /// モフ使いてるとき用
	 /// フォローチェック
	 /// </summary>
	private void FollowCheck() {

		// Sensor path, run every Processing frame. It acts only while followCheckState is set,
		// from a new prompt until its first match, so each prompt yields at most one clear.
		if (CommonManager.GetUsingRenvevex () && followCheckState)
		{
			if (follow == CheckInstruction ())
			{
				SettingOkImagesView ();
				followCheckState = false;
				clearCount++;
				// The tenth clear (FOLLOW_MAXCOUNT) opens the completion view with
				// completionSprites[successCount], so that array needs entries 0–4. It also zeroes
				// clearCount for the next round and stops the BGM until CompletionViewClose.
				if (clearCount == FOLLOW_MAXCOUNT) {
					completionView.SetActive (true);
					completionImage.sprite = completionSprites [successCount];
					checkMarkAnimation.SetActive (false);
					clearCount = 0;
					ResetFollowImagesView ();
					oneBeforeFollow = Follow.BASE;
					bgmAudioSource.Stop ();

					bool state;

					// successCount 4 is the last round before it wraps to 0. "You did it" plays
					// first, and CompletionViewOpen waits for it to finish before the chime.
					if (successCount == 4) {
						vocalAudioSource.clip = youDidItAudioClip;
						vocalAudioSource.Play ();
						state = true;
					} else {
						state = false;
					}

					// Keeping the handle lets a tap, shake, back button or ResetView stop this
					// sequence.
					completionViewOpen = CompletionViewOpen (cherringAudioClip, state);
					StartCoroutine (completionViewOpen);
				}
			}
			else if (CheckInstruction () != Follow.BASE && oneBeforeFollow != CheckInstruction ())
			{
				oneBeforeFollow = CheckInstruction ();
			}
		}

	}

	/// <summary>
	 /// フォローするカードをフリックしたときのみ発動
	 /// フォローチェック
	 /// </summary>
	private void FollowCheck(Follow _follow) {

		// Swipe path, with the same clearing rules as the sensor overload but using the swiped
		// direction in place of CheckInstruction. Swipes are ignored while followCheckState is
		// false, that is before the first prompt and after a match until the next bar.
		if (followCheckState)
		{
			if (_follow == follow)
			{
				SettingOkImagesView ();
				followCheckState = false;
				clearCount++;
				if (clearCount == FOLLOW_MAXCOUNT) {
					completionView.SetActive (true);
					completionImage.sprite = completionSprites [successCount];
					checkMarkAnimation.SetActive (false);
					clearCount = 0;
					ResetFollowImagesView ();
					oneBeforeFollow = Follow.BASE;
					bgmAudioSource.Stop ();

					bool state;

					if (successCount == 4) {
						vocalAudioSource.clip = youDidItAudioClip;
						vocalAudioSource.Play ();
						state = true;
					} else {
						state = false;
					}

					completionViewOpen = CompletionViewOpen (cherringAudioClip, state);
					StartCoroutine (completionViewOpen);
				}
			}
			else if (_follow != Follow.BASE && oneBeforeFollow != _follow)
			{
				oneBeforeFollow = _follow;
			}
		}
	}

	/// <summary>
	 /// 今、どういう状態で腕を上げているかをチェックする
	 /// </summary>
	private Follow CheckInstruction() {
		// Maps arm attitude to a direction. Up or BaseUp gives UP, and Down or BaseDown gives
		// DOWN. Left or right counts only when the vertical attitude is exactly Base; anything
		// else stays BASE. Example: vertical Base with horizontal LeftMiddle gives LEFT, while
		// vertical BaseUp with horizontal Left gives UP.
		Follow _follow = Follow.BASE;

		if (StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Up || StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.BaseUp) {
			_follow = Follow.UP;
		}
		if (StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Down || StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.BaseDown) {
			_follow = Follow.DOWN;
		}
		if (StoryManager.danceManager.armHorizontalAttitudeType == MoffPlugin.ArmHorizontalAttitudeType.Left || StoryManager.danceManager.armHorizontalAttitudeType == MoffPlugin.ArmHorizontalAttitudeType.LeftMiddle) {
			if (StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Base) {
				_follow = Follow.LEFT;
			}
		}
		if (StoryManager.danceManager.armHorizontalAttitudeType == MoffPlugin.ArmHorizontalAttitudeType.Right || StoryManager.danceManager.armHorizontalAttitudeType == MoffPlugin.ArmHorizontalAttitudeType.RightMiddle) {
			if (StoryManager.danceManager.armVerticalAttitudeType == MoffPlugin.ArmVerticalAttitudeType.Base) {
				_follow = Follow.RIGHT;
			}
		}

		return _follow;
	}

	/// <summary>
	 /// ステージを進める
	 /// </summary>
	protected override void Process()
	{
		// Prompts change only on a bar change, so each prompt lasts one bar. An unmatched prompt
		// is simply replaced at the next bar.
		if (Music.IsJustChangedBar ()) {
			switch (mode) {
			case Mode.READY:
				vocalAudioSource.clip = readyToDanceFollowmeAudioClip;
				vocalAudioSource.Play ();
				// waitOneStep idles the first PLAY bar, so the intro gets room before prompts
				// begin. Example: bar 1 plays the intro, bar 2 is skipped, and bar 3 shows the
				// first prompt.
				waitOneStep = true;
				mode = Mode.PLAY;
				break;
			case Mode.PLAY:
				if (waitOneStep) {
					waitOneStep = false;
					// This return also skips the input and shake checks for this one frame.
					return;
				}
				//ランダムでフォローするものをきめ、それ以外の状態をセットする
				SettingRePlay ();
				SettingFollowImagesView ();
				// Arms the check so the new prompt can be matched once.
				followCheckState = true;
				break;
			}
		}

		//モフ使ってるかどうか
		if (CommonManager.GetUsingRenvevex()) {
			FollowCheck();
		}
		else {
			DetectingSwipe ();
		}

		//完成画面の状態が発動してシェイクしたらタップイベント
		if (CommonManager.GetUsingRenvevex () && completionViewState && StoryManager.danceManager.shakeStateFollow) {
			StoryManager.danceManager.shakeStateFollow = false;
			CompletionViewTapFieldClick ();
		}
	}

	/// <summary>
	 /// 戻るボタンを押したときのイベント
	 /// </summary>
	public void BackButtonClick() {
		// Hands control back to the Select stage; viewState 1 plus the trigger drive the view
		// animator.
		StoryManager.viewAnimator.SetInteger ("viewState", 1);
		StoryManager.viewAnimator.SetTrigger ("trigger");
		Status = DanceStoryManager.StageStatus.Completed;
		StoryManager.Stage = DanceStoryManager.StoryStage.Select;
	}

	/// <summary>
	 /// 完成画面のタップ領域を押したときのeイベント
	 /// </summary>
	public void CompletionViewTapFieldClick() {
		// completionViewState turns true only after CompletionViewOpen's chime finishes, so
		// earlier taps are ignored.
		if (!completionViewState) {   
			return;
		}

		// Stopping the coroutine keeps its 5-second timeout from advancing successCount a second
		// time.
		if(completionViewOpen != null)
			StopCoroutine (completionViewOpen);

		CompletionViewNextStep ();
		CompletionViewClose ();
	}

	/// <summary>
	 /// 完成画面の戻るボタンを押したときのイベント
	 /// </summary>
	public void CompletionViewBackButtonClick() {
		if (!completionViewState) {   
			return;
		}

		// Backing out closes the view without counting the round, then returns to Select.
		if(completionViewOpen != null)
			StopCoroutine (completionViewOpen);

		CompletionViewClose ();
		BackButtonClick ();
	}

	/// <summary>
	 /// 完成画面を超えたときの挙動
	 /// </summary>
	private void CompletionViewNextStep() {
		// Each finished round raises BGM pitch by 0.1, and the fifth wraps successCount to 0 and
		// restores 1.0. Example: pitches run 1.0, 1.1, 1.2, 1.3, 1.4, then 1.0 again.
		successCount++;
		if (successCount == SUCCESS_MAXCOUNT) {
			bgmAudioSource.pitch = 1.0f;
			successCount = 0;
		} else {
			bgmAudioSource.pitch += 0.1f;
		}
	}

	/// <summary>
	 /// 完成画面をとじる時の動き
	 /// </summary>
	private void CompletionViewClose() {
		// Returns to play: hides the view, restores the check mark and idle animation, and
		// restarts the BGM that FollowCheck stopped.
		completionViewState = false;
		completionView.SetActive (false);
		checkMarkAnimation.SetActive (true);
		checkMarkAnimation.GetComponent <MovieClipBehaviour>().movieClip.gotoAndStop (0);
		followAnimations[followAnimations.Length - 1].SetActive (true);
		followAnimations [followAnimations.Length - 1].GetComponent <MovieClipBehaviour> ().movieClip.gotoAndPlay (0);
		bgmAudioSource.Play();
	}

	/// <summary>
	 /// 完成画面に表示するコルーチン
	 /// </summary>
	private IEnumerator CompletionViewOpen (AudioClip audioclip, bool state) {
		// Order: a short pause, then a wait for any voice line (including "You did it"), the chime
		// and a wait for it to end. Only then does input open, followed by a 5-second window.
		yield return new WaitForSeconds (0.1f);
		while (vocalAudioSource.isPlaying)
			yield return null;
		
		if (state) {
			// A zero-second wait still yields, which delays the chime by at least one frame.
			yield return new WaitForSeconds (0.0f);
		}

		vocalAudioSource.PlayOneShot (audioclip);
		yield return null;
		while (vocalAudioSource.isPlaying)
			yield return null;
		
		// Discards any shake registered during the sequence, so only a shake made after input
		// opens counts as a tap.
		StoryManager.danceManager.shakeStateFollow = false;

		completionViewState = true;
		yield return new WaitForSeconds (5); //完成後のタイムラグ有るときは有る

		// After 5 seconds without a tap, rounds with successCount 0–3 advance on their own. The
		// final round stays open until it is tapped, shaken or backed out.
		if (successCount != 4) {
			CompletionViewNextStep ();
			CompletionViewClose ();
		}
	}

	/// <summary>
	 /// アニメーションを終わらす
	 /// </summary>
	private IEnumerator StopAnimation() {
		// Polls each frame until the clip reaches frame 15 and stops it there; if frame 15 is
		// never reported, the coroutine keeps waiting.
		while(checkMarkAnimation.GetComponent <MovieClipBehaviour>().movieClip.getCurrentFrame () != 15) {
			yield return null;
		}
		checkMarkAnimation.GetComponent <MovieClipBehaviour>().movieClip.stop ();
	}

	/// <summary>
	 /// 秒数置いて再生する
	 /// </summary>
	private IEnumerator DelayAudioSourcePlay()
	{
		yield return new WaitForSeconds (1.0f);
		bgmAudioSource.Play ();
	}

	/// <summary>
	 /// フリック検知
	 /// </summary>
	private void DetectingSwipe() {

		//スライドの回数をチェック
		if (Input.touchCount > 0)
		{
			//すべてのタッチをチェック
			foreach (Touch touch in Input.touches) {
				// Every touch writes the same start fields, so with several fingers the most
				// recent Began sets the start point.
				switch (touch.phase) {
				case TouchPhase.Began:  //指が触れた瞬間
					//フリック開始地点を記憶
					isSwipe = true;
					fingerStartTime = Time.time;
					fingerStartPos = touch.position;
					break;
				// A canceled touch voids the swipe until the next Began sets isSwipe again.
				case TouchPhase.Canceled:
					//トラッキングを止めたときはフリック判定をキャンセルする
					isSwipe = false;
					break;
				case TouchPhase.Ended:        //指が離れた瞬間
					//離れた瞬間の時間と場所を記憶
					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;
					
					// A swipe counts if it ends within maxSwipeTime (0.5 s) and travelled more
					// than minSwipeDist (50 pixels). Example: from (100,100) to (180,120) in 0.3 s
					// the distance is about 82.5, so the swipe is accepted.
					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist) {
						// The longer axis decides, and ties go vertical. Continuing the example,
						// |80| > |20| gives a right swipe.
						Vector2 direction = touch.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;
						//x軸とy軸、どちらにどれだけ移動したかを見て、大きい方が選ばれる
						if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y) ) {
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						} else {
							swipeType = Vector2.up * Mathf.Sign (direction.y);
						}
						
						// Only one axis of swipeType is nonzero, so each accepted swipe reports
						// exactly one direction.
						if (swipeType.x != 0.0f) {
							if (swipeType.x > 0.0f) {
								RightSwiped();
							} else {
								LeftSwiped();
							}
						}
						
						if (swipeType.y != 0.0f) {
							if (swipeType.y > 0.0f) {
								UpSwiped();
							} else {
								DownSwiped();
							}
						}
					}            
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each swipe handler passes its direction to the swipe overload of FollowCheck.
	/// </summary>
	public void UpSwiped() {
		FollowCheck (Follow.UP);
	}

	public void DownSwiped() {
		FollowCheck (Follow.DOWN);
	}
	
	public void RightSwiped() {
		FollowCheck (Follow.RIGHT);
	}
	
	public void LeftSwiped() {
		FollowCheck (Follow.LEFT);
	}
}
