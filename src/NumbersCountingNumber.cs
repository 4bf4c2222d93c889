/*
 * Runs a balloon stage. Each shake (when GetUsingRenvevex is true) or touch (when false) calls
 * Counting, which raises countIndex, plays a voice clip and grows the balloon. The first counts
 * move and scale it; later ones play its movie clip up to fixed fractions of its frames. StartUp
 * draws a pop count from 16 to 30, and the count that reaches it plays the clip to the end.
 * EndAnimation fires the pop sound, vibration and view shake near the last frames, then resets the
 * balloon and draws a new pop count; inputs after the pop are ignored until that reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <description>
/// ナンバーチャレンジ画面
/// </description>
public class NumbersCountingNumber : NumbersBaseStage
{
	public GameObject balloonAnimation; // 風船のアニメーション
	public AudioSource vocalAudioSource; // 声の音源
	public AudioSource effectAudioSource; // 効果音の音源
	public AudioClip balloonInflateSmallAudioClip; // 風船が膨らむ音声
	public AudioClip balloonPopAudioClip; // 風船が破裂する音声
	public Text numberText; // 数え上げ数字Text
	private int countIndex; // 数え上げ用カウントインデックス
	/// <summary>
	/// Count at which the balloon pops, drawn by SettingRandom.
	/// </summary>
	private int randomIndex; // インデックスのランダム値
	private bool shakeWaitState; // シェイクの連続回避用状態フラグ
	private bool touchState; // タッチ用ボタン状態フラグ

	private void Start()
  {
      Initialize();
      // Keeps the clip stopped so the balloon does not animate before the first count.
      balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.stop();
  }
	
	private void Update()
  {
      base.Process();
      switch (Status)
      {
          case NumbersStoryManager.StageStatus.ProcesStart:
              StartUp();
          break;
          case NumbersStoryManager.StageStatus.Processing:
              Process();
          break;
      }
  }
	
	/// <summary>
	/// ステージを外から戻せるようオーバーライド
	/// </summary>
  public override void Reset()
  {
      ResetView();
  }

  /// <summary>
  /// 次のステージへ行く際の判定
  /// </summary>
  /// <param name="currentStage">今のステージのステートを渡す</param>
  public override NumbersBaseStage ProcessStart(NumbersStoryManager.StoryStage currentStage)
  {
      // Same takeover rule as the other counting stages: only CountingFree and CountingCountDown
      // are reset, and control passes here only when the looked-up stage is Completed.
      NumbersBaseStage nextState = StoryManager.Stages[currentStage];
      switch (currentStage) {
          case NumbersStoryManager.StoryStage.CountingFree:
              nextState.Reset();
              break;
          case NumbersStoryManager.StoryStage.CountingCountDown:
              nextState.Reset();
              break;
      }
      if (nextState.Status == NumbersStoryManager.StageStatus.Completed)
      {
        	nextState.Status = NumbersStoryManager.StageStatus.Idling;
        	Status = NumbersStoryManager.StageStatus.ProcesStart;
        return this;
      } else {
        return null;
      }

  }
	
	/// <summary>
	/// ステージ開始時の初期化
	/// </summary>
  protected override void StartUp()
	{
		// Draws the pop count before Processing begins, so the first Counting call can compare
		// against it.
		SettingRandom();
		Status = NumbersStoryManager.StageStatus.Processing;
	}

	/// <summary>
	/// 処理中状態の処理
	/// </summary>
  protected override void Process()
  {
  	if(CommonManager.GetUsingRenvevex())
  	{
		if(StoryManager.numbersManager.shakeState && !shakeWaitState)
	  	{
	  		StoryManager.numbersManager.shakeState = false;
	  		shakeWaitState = true;
	  		StartCoroutine(ShakeWait());
	  		Counting();
	  	}
	  	// Refreshed every frame in shake mode; touch mode refreshes it after each count instead.
	  	numberText.text = countIndex.ToString();
  	}
  }

  /// <summary>
  /// 戻るボタンリスナー
  /// </summary>
  public void BackButtonClick()
  {
  	StoryManager.viewAnimator.SetInteger("viewState", 1);
  	StoryManager.viewAnimator.SetTrigger("trigger");
  	Status = NumbersStoryManager.StageStatus.Completed;
    StoryManager.Stage = NumbersStoryManager.StoryStage.Select;
  }

  /// <summary>
  /// 数え方リストボタンリスナー
  /// </summary>
  public void SelectButtonClick()
  {
  	StoryManager.viewAnimator.SetInteger("viewState", 5);
  	StoryManager.viewAnimator.SetTrigger("trigger");
  	Status = NumbersStoryManager.StageStatus.Completed;
    // Passes to CountingCountDown, whose ProcessStart resets a CountingNumber stage it takes over
    // from.
    StoryManager.Stage = NumbersStoryManager.StoryStage.CountingCountDown;
  }

  /// <summary>
  /// 画面タッチリスナー
  /// </summary>
  public void TouchButtonClick()
  {
  	if(!CommonManager.GetUsingRenvevex())
  	{
  		Counting();
  		numberText.text = countIndex.ToString();
  	}
  }

  /// <summary>
  /// ビューの見た目をリセットする
  /// </summary>
  private void ResetView()
  {
  	countIndex = 0;
  	balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(0);
  	// Restores the starting position and scale 20, which counts 0 and 1 later enlarge to 40 and
  	// 60.
  	balloonAnimation.transform.localPosition = new Vector3(-214f, -128f, balloonAnimation.transform.localPosition.z);
  	balloonAnimation.transform.localScale = new Vector3(20f, 20f, 1f);
  }

  /// <summary>
  /// 破裂タイミング用ランダム作成
  /// </summary>
  private void SettingRandom()
  {
  	// The integer Range excludes its upper bound, so the pop count is 16 to 30 inclusive. The text
  	// is set directly because Process may not have run yet.
  	randomIndex = UnityEngine.Random.Range(16, 31);
  	numberText.text = "0";
  }

  /// <summary>
  /// カウントアップ処理
  /// </summary>
  private void Counting()
  {
  	// After the pop call countIndex is randomIndex + 1, so every later input returns here until
  	// EndAnimation resets it to 0.
  	if(countIndex > randomIndex) return;
  	
  	int count = balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.getTotalFrames();

  	// The pop call plays the clip to its end instead of the inflate sound; every other call plays
  	// the inflate sound.
  	if(countIndex == randomIndex)
  	{
  		balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.play();
  		StartCoroutine(EndAnimation());
  	} else {
  		effectAudioSource.PlayOneShot(balloonInflateSmallAudioClip);
  	}
  	// Frame targets use integer division. With randomIndex 18, counts 2, 8 and 12 stop the clip at
  	// a quarter, a half and three quarters of its total frames; for 100 frames that is 25, 50 and
  	// 75.
  	if(countIndex == randomIndex / 4 * 3)
  	{
  		balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.play();
  		StartCoroutine(StopAnimation(count / 4 * 3));
  	}
  	if(countIndex == randomIndex / 4 * 2)
  	{
  		balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.play();
  		StartCoroutine(StopAnimation(count / 4 * 2));
  	}
  	if(countIndex == 2)
  	{
  		balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.play();
  		StartCoroutine(StopAnimation(count / 4));
  	}
  	// The first two counts grow the balloon by transform only, before any clip frames are used.
  	if(countIndex == 0)
  	{
  		balloonAnimation.transform.localPosition = new Vector3(-214f, -74f, balloonAnimation.transform.localPosition.z);
  		balloonAnimation.transform.localScale = new Vector3(40f, 40f, 1f);
  	}
  	if(countIndex == 1)
  	{
  		balloonAnimation.transform.localPosition = new Vector3(-214f, -25f, balloonAnimation.transform.localPosition.z);
  		balloonAnimation.transform.localScale = new Vector3(60f, 60f, 1f);
  	}
  	countIndex ++;
  	
  	// The clip index is the count before this call's increment: the first count plays clip 0 and
  	// shows 1, and the pop call plays clip randomIndex.
  	vocalAudioSource.PlayOneShot(StoryManager.vocalAudioClips[countIndex - 1]);
  }

  /// <summary>
  /// アニメーションストップ用コルーチン
  /// </summary>
  private IEnumerator StopAnimation(int index)
  {
	// Waits for that exact frame index; the clip keeps playing until the current frame equals it.
	while(balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.getCurrentFrame() != index)
	{
		yield return null;
	}
	balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.stop();
  }
    
  /// <summary>
  /// ポップアニメーションのハンドル待ち
  /// </summary>
  private IEnumerator EndAnimation()
  {
  	while(balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.isPlaying)
  	{
		// Nine frames before the last, the pop sound, vibration (when supported) and shakeTrigger
		// fire; the block runs on each frame where this check holds.
		if(balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.getCurrentFrame() == balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.getTotalFrames() - 9)
		{
			effectAudioSource.PlayOneShot(balloonPopAudioClip);
			if(SystemInfo.supportsVibration) Handheld.Vibrate();
			StoryManager.viewAnimator.SetTrigger("shakeTrigger");
		}
		yield return null;
	}
	// After the clip stops, a one second pause comes before the reset and the new pop count, with
	// Status left at Processing.
	yield return new WaitForSeconds(1f);
	ResetView();
	SettingRandom();
  }
  
  /// <summary>
  /// シェイクの連続回避コルーチン
  /// </summary>
  private IEnumerator ShakeWait()
  {
  	// Drops shakes for half a second after each counted one.
  	yield return new WaitForSeconds(0.5f);
  	// A shake raised during the wait belongs to the one already counted.
  	StoryManager.numbersManager.shakeState = false;
  	shakeWaitState = false;
  }
	
}
