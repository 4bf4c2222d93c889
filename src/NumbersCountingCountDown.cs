/*
 * Runs a rocket countdown stage. Update moves the shared status from ProcesStart through StartUp
 * into Processing. From then on, each shake (when GetUsingRenvevex is true) or each touch (when it
 * is false) calls Counting, which steps the displayed number down from 10. At 5 the rocket rumble
 * animation, looping sound, view shake and repeated vibration start. At 0 the lift-off object
 * replaces the rumble one, and EndAnimation waits for its script to report firing and end.
 * EndAnimation then restores the view and rearms the countdown, so the stage repeats while it
 * stays in Processing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <description>
/// カウントダウン チャレンジ画面
/// </description>
public class NumbersCountingCountDown : NumbersBaseStage
{
	/// <summary>
	/// Number of steps counted down; Counting starts the rumble at half of it, which is 5.
	/// </summary>
	private const int COUNTDOWN = 10; // カウントダウン回数

	public GameObject rocketRumble; // ロケットの振動オブジェクト
	public GameObject rocketLiftOff; // ロケットのアニメーション
	public AudioSource vocalAudioSource; // 声の音源
	public AudioSource effectAudioSource;// 効果音の音源
	public AudioSource rocketRumbleLoopAudioSource;// ゴーゴーの音源
	public AudioClip rocketGoAudioClip; // ロケット発射音源
	public Text numberText; // カウントダウン数字Text
	private int countIndex; // カウントダウン用インデックス
	private bool shakeWaitState;　// シェイクの連続回避用状態フラグ
	private bool touchState;　// カウントダウン用タッチボタン状態フラグ
	/// <summary>
	/// Kept so that VibrationStop can stop the exact loop that VibrationStart began.
	/// </summary>
	private IEnumerator vibratioLoop;　// 振動処理用コルーチン

	private void Start()
  {
      Initialize();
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
      // Looks up the stage registered under currentStage, not this one, and resets it only when it
      // is one of the other two counting stages. This stage takes over only when that stage has
      // marked itself Completed; otherwise null is returned.
      NumbersBaseStage nextState = StoryManager.Stages[currentStage];
      switch (currentStage) {
          case NumbersStoryManager.StoryStage.CountingNumber:
              nextState.Reset();
              break;
          case NumbersStoryManager.StoryStage.CountingFree:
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
		// Arms the countdown before switching to Processing, so the first count already sees
		// countIndex 11.
		SettingCountDown();
		Status = NumbersStoryManager.StageStatus.Processing;
	}

	/// <summary>
	/// 処理中状態の処理
	/// </summary>
  protected override void Process()
  {
  	// A shake is consumed by clearing the shared flag at once, and shakeWaitState blocks further
  	// counts for the 0.5 seconds that ShakeWait takes.
  	if(CommonManager.GetUsingRenvevex() && StoryManager.numbersManager.shakeState && !shakeWaitState)
  	{
  		StoryManager.numbersManager.shakeState = false;
  		shakeWaitState = true;
  		StartCoroutine(ShakeWait());
  		Counting();
  	}
  }

  /// <summary>
  /// 戻るボタンリスナー
  /// </summary>
  public void BackButtonClick()
  {
  	StoryManager.viewAnimator.SetInteger("viewState", 1);
  	StoryManager.viewAnimator.SetTrigger("trigger");
  	// Completed is the status that the next stage's ProcessStart checks before taking over.
  	Status = NumbersStoryManager.StageStatus.Completed;
    StoryManager.Stage = NumbersStoryManager.StoryStage.Select;
  }

  /// <summary>
  /// 数え方リストボタンリスナー
  /// </summary>
  public void SelectButtonClick()
  {
  	StoryManager.viewAnimator.SetInteger("viewState", 3);
  	StoryManager.viewAnimator.SetTrigger("trigger");
  	Status = NumbersStoryManager.StageStatus.Completed;
  	// Passes to CountingFree, whose ProcessStart resets a CountingCountDown stage it takes over
  	// from.
  	StoryManager.Stage = NumbersStoryManager.StoryStage.CountingFree;
  }

  /// <summary>
  /// 画面タッチリスナー
  /// </summary>
  public void TouchButtonClick()
  {
  	// Touch counts only when shake input is off, so the two inputs never both drive Counting.
  	if(!CommonManager.GetUsingRenvevex()) Counting();
  }

  /// <summary>
  /// ビューの見た目をリセットする
  /// </summary>
  private void ResetView()
  {
  	// Clearing countIndex here leaves the number text untouched; SettingCountDown sets both for
  	// the next run.
  	countIndex = 0;
  	
  	rocketRumbleLoopAudioSource.Stop();
  	rocketRumble.SetActive(true);
  	rocketRumble.GetComponent<Animator>().SetBool("state", false);
  	rocketRumble.GetComponent<Animator>().SetTrigger("trigger");
  	rocketLiftOff.SetActive(false);
  	
  	StoryManager.viewAnimator.SetBool("shakeState", false);
  	VibrationStop();
  }

  /// <summary>
  /// カウントダウン初期化
  /// </summary>
  private void SettingCountDown()
  {
  	// One above COUNTDOWN because Counting decrements before displaying, so the first call shows
  	// 10 and plays vocalAudioClips[9].
  	countIndex = COUNTDOWN + 1;
  	numberText.text = (countIndex - 1).ToString();
  }

  /// <summary>
  /// カウントダウン処理
  /// </summary>
  private void Counting()
  {
  	// Both checks use the value before the decrement. Starting from 11, the sixth call sees 6 - 1
  	// = 5 and starts the rumble, and the eleventh sees 1 - 1 = 0 and launches.
  	if(countIndex - 1 == 0) // ロケット発射
  	{
  		rocketRumble.SetActive(false);
      	rocketLiftOff.SetActive(true);
      	StartCoroutine(EndAnimation());
  	}
  	if(countIndex - 1 == COUNTDOWN / 2) // 振動開始
  	{
  		rocketRumble.GetComponent<Animator>().SetBool("state", true);
  		rocketRumble.GetComponent<Animator>().SetTrigger("trigger");
      	rocketRumbleLoopAudioSource.Play();
  		
  		StoryManager.viewAnimator.SetBool("shakeState", true);
  		VibrationStart();
  	}
  	
  	countIndex -= 1;
  	
  	// Calls after launch drive countIndex below zero. The text stays at 0, no voice plays, and the
  	// launch check is never met again until EndAnimation rearms.
  	if(countIndex >= 0)
  	{
  		numberText.text = countIndex.ToString();
  		if(countIndex > 0)
      	{
  			// Shown number n plays clip n - 1; at 0 no clip plays.
  			vocalAudioSource.PlayOneShot(StoryManager.vocalAudioClips[countIndex - 1]);
      	}
  	}
  }

  /// <summary>
  /// 振動処理の開始
  /// </summary>
  private void VibrationStart()
  {
  	// Without vibration support no loop starts, and vibratioLoop keeps whatever it held before.
  	if(SystemInfo.supportsVibration)
  	{
  		Handheld.Vibrate();
  		vibratioLoop = VibratioLoop();
  		StartCoroutine(vibratioLoop);
  	}
  }

  /// <summary>
  /// 振動処理を止める
  /// </summary>
  private void VibrationStop()
  {
  	if(vibratioLoop != null) StopCoroutine(vibratioLoop);
  }

  /// <summary>
  /// 一定間隔で振動させるためのループコルーチン
  /// </summary>
  private IEnumerator VibratioLoop()
  {
  	int count = 0;
  	// Vibrates every 1.1 seconds for as long as the rumble loop sound plays, so stopping that
  	// sound ends the loop at its next check.
  	while(rocketRumbleLoopAudioSource.isPlaying)
  	{
  		yield return new WaitForSeconds(1.1f);
  		Handheld.Vibrate();
  		count ++;
  	}
  }
  
  /// <summary>
  /// ロケット発射アニメーションのハンドル待ち
  /// </summary>
  private IEnumerator EndAnimation()
  {
  	// Polled once per frame. The firing block runs on each frame where firingState reads true: it
  	// stops the rumble, shake and vibration and plays the launch sound.
  	while(!rocketLiftOff.GetComponent<RocketLiftOffScript>().endState)
  	{
  		if(rocketLiftOff.GetComponent<RocketLiftOffScript>().firingState)
  		{
      		rocketLiftOff.GetComponent<RocketLiftOffScript>().FiringStateChange();
  			
  			StoryManager.viewAnimator.SetBool("shakeState", false);
  			VibrationStop();
      		rocketRumbleLoopAudioSource.Stop();
      		effectAudioSource.PlayOneShot(rocketGoAudioClip);
  		}
		yield return null;
  	}
  	rocketLiftOff.GetComponent<RocketLiftOffScript>().EndStateChange();
  	// One second after the end flag is handled, the view is reset and the countdown rearmed,
  	// without changing Status.
  	yield return new WaitForSeconds(1f);
  	ResetView();
  	SettingCountDown();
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
