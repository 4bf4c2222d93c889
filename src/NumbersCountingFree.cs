/*
 * Runs a free count-up stage. Each shake (when GetUsingRenvevex is true) or touch (when false)
 * calls Counting, which raises countIndex up to 50 and adds one item to the paint, snowball or
 * musical-note animation that splatState selects. The call after 50 wraps to 0, clears all three
 * animations and picks a different type at random, which also sets the number colour and bar
 * sprite. While the description view is active, the stage waits in ProcesStart instead of
 * starting. ProcessStart starts that description and picks a first type, and the back button
 * reactivates the view for the next entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <description>
/// ノーマルチャレンジ画面
/// </description>
public class NumbersCountingFree : NumbersBaseStage
{
	/// <summary>
	/// Highest count; the call made at this value resets instead of counting.
	/// </summary>
	private const int COUNTMAX = 50; // 最大カウント
	
	public PaintAnimationManager paintAnimationManager; // ペイントアニメーション
	public MusicalNotesAnimationManager musicalNotesAnimationManager;// ノーツアニメーション
	public SnowBallsAnimationManager snowBallsAnimationManager; // スノーボールアニメーション
	public GameObject descriptionView; // 説明ビュー
	public Image barImage; // バー部分のSprite
	public Sprite paintSprite; // ペイント用Sprite
	public Sprite musicalNotesSprite; // ノーツ用Sprite
	public Sprite snowBallsSprite; // スノーボール用Sprite
	public AudioSource vocalAudioSource; // 声の音源
	public Text numberText; // 数え上げ数字Text
	public TextMesh numberTextMesh; // 数え上げ数字TextMesh
	private int countIndex; // カウント用インデックス
	private bool shakeWaitState;// シェイクの連続回避用状態フラグ
	private bool touchState; // カウント用タッチボタン状態フラグ
	private bool paintAnimationState; // ペイントのアニメーション状態フラグ
	private bool descriptionState; // 説明表示状態フラグ
	/// <summary>
	/// Chooses which animation manager Counting adds to and, through SettingTextColor, the text
	/// colour and bar sprite.
	/// </summary>
	private SplatState splatState; // アニメーションステート変数

	/// <summary>
	/// スプラットアニメーションステート
	/// </summary>
	private enum SplatState
	{
		/// <summary>
		/// Ordered to match the integers 0 to 2 that Random.Range(0, 3) returns, which are cast to
		/// this enum.
		/// </summary>
		Paint,
		SnowBalls,
		MusicalNotes
	};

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
    	  	// StartUp waits until the description view is closed, so counting cannot begin while
    	  	// the description shows.
    	  	if(!descriptionView.activeSelf) StartUp();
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
      // Same takeover rule as the other counting stages. The stage registered under currentStage
      // is reset only for CountDown and Number, and control passes here only when that stage is
      // Completed.
      NumbersBaseStage nextState = StoryManager.Stages[currentStage];
      switch (currentStage) {
      	  case NumbersStoryManager.StoryStage.Select:
      	  	break;
          case NumbersStoryManager.StoryStage.CountingCountDown:
              nextState.Reset();
              break;
          case NumbersStoryManager.StoryStage.CountingNumber:
              nextState.Reset();
              break;
      }
      if (nextState.Status == NumbersStoryManager.StageStatus.Completed)
      {
        	nextState.Status = NumbersStoryManager.StageStatus.Idling;
        	Status = NumbersStoryManager.StageStatus.ProcesStart;
      	// Runs only while the view is still active, as after the back button. The first type is
      	// drawn from all three values rather than forced to differ.
      	if(descriptionView.activeSelf)
      	{
      		descriptionView.GetComponent<DescriptionManager>().StartDescription();
      		SettingFirstSplatState();
      	}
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
		// In shake mode the count text is refreshed every frame; in touch mode TouchButtonClick
		// refreshes it after each count.
		numberTextMesh.text = countIndex.ToString();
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
    // Re-shows the description so the next entry into this stage starts with it.
    descriptionView.SetActive(true);
  }

  /// <summary>
  /// 数え方リストボタンリスナー
  /// </summary>
  public void SelectButtonClick()
  {
  	StoryManager.viewAnimator.SetInteger("viewState", 4);
  	StoryManager.viewAnimator.SetTrigger("trigger");
  	Status = NumbersStoryManager.StageStatus.Completed;
    // Passes to CountingNumber, whose ProcessStart resets a CountingFree stage it takes over from.
    StoryManager.Stage = NumbersStoryManager.StoryStage.CountingNumber;
  }

  /// <summary>
  /// 画面タッチリスナー
  /// </summary>
  public void TouchButtonClick()
  {
  	if(!CommonManager.GetUsingRenvevex())
  	{
  		Counting();
  		numberTextMesh.text = countIndex.ToString();
  	}
  }

  /// <summary>
  /// ビューの見た目をリセットする
  /// </summary>
  private void ResetView()
  {
  	countIndex = 0;
  	// Clearing all three managers and drawing a new type leaves the view in the same state as a
  	// wrap past COUNTMAX.
  	numberTextMesh.text = countIndex.ToString();
  	
  	paintAnimationManager.PaintRemove();
  	musicalNotesAnimationManager.MusicalNotesRemove();
  	snowBallsAnimationManager.SnowBallsRemove();
  	
  	SettingSplatState();
  }

  /// <summary>
  /// カウントアップ処理
  /// </summary>
  private void Counting()
  {
  	// Example: at 49 a call counts to 50 and adds an item. The next call, at 50, sets 0 and adds
  	// nothing, so the count shows 0 after 51 inputs.
  	if(countIndex >= COUNTMAX)
  	{
  		countIndex = 0;
  		SettingSplatState();
  		
  		paintAnimationManager.PaintRemove();
	  	musicalNotesAnimationManager.MusicalNotesRemove();
	  	snowBallsAnimationManager.SnowBallsRemove();
  	} else {
	  	countIndex ++;
	  	
	  	switch(splatState)
	  	{
	  		case SplatState.Paint:
	  			paintAnimationManager.PaintAdd();
	  			break;
	  		case SplatState.SnowBalls:
	  			snowBallsAnimationManager.SnowBallsAdd();
	  			break;
	  		case SplatState.MusicalNotes:
	  			musicalNotesAnimationManager.MusicalNotesAdd();
	  			break;
	  	}
  	}
  }

  /// <summary>
  /// 初回アニメーション種別用ランダム作成
  /// </summary>
  private void SettingFirstSplatState()
  {
  	int num = UnityEngine.Random.Range(0, 3);
  	splatState = (SplatState)num;
  	SettingTextColor();
  }

  /// <summary>
  /// アニメーション種別用ランダム作成
  /// </summary>
  private void SettingSplatState()
  {
  	int num = UnityEngine.Random.Range(0, 3);
  	while((int)splatState == num) num = UnityEngine.Random.Range(0, 3);
  	splatState = (SplatState)num;
  	SettingTextColor();
  }

  /// <summary>
  /// 数え上げ用数字のカラー変更
  /// </summary>
  private void SettingTextColor()
  {
  	// Only the snowball type uses a distinct colour; paint and musical notes share the same colour
  	// value.
  	switch(splatState)
  	{
  		case SplatState.Paint:
  			numberTextMesh.color = new Color(255.0f, 255.0f, 255.0f);
  			barImage.sprite = paintSprite;
  			break;
  		case SplatState.SnowBalls:
  			numberTextMesh.color = new Color(0.156f, 0.729f, 0.905f);
  			barImage.sprite = snowBallsSprite;
  			break;
  		case SplatState.MusicalNotes:
  			numberTextMesh.color = new Color(255.0f, 255.0f, 255.0f);
  			barImage.sprite = musicalNotesSprite;
  			break;
  	}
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
