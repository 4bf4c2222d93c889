/*
 * Coordinates the dance scene as a state machine over stage components, one per StoryStage. Every
 * change goes through the Stage setter, which asks the target stage to accept. A stage must be
 * Completed before another takes over. While the band is in use, losing its connection outside the
 * connect stage resets every stage and shows the not-connected dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DanceStoryManager : MonoBehaviour
{
	// ストーリーステージ EventTrigger
	public enum StoryStage
	{
		ConnectMoffBand,	// moffと接続
		Select,				// 選ぶ
		Freeze,				// フリーズ
		FollowAlong			// フォローアロング
	}
	
	// ストーリーステージステータス Start, Process, End
	public enum StageStatus
	{
		Idling,
		ProcesStart,
		Processing,
		Completed
	}
	
	public DanceManager danceManager;
	
	public Animator viewAnimator;
	
	private StoryStage currentStage;
	
	public DateTime lastStageChanged { get; set; }
	
	public IDictionary<StoryStage, DanceBaseStage> Stages { get; private set; }
	
	public StoryStage Stage 
	{
		get { return currentStage; }
		set { 
			// Unknown stages are ignored. currentStage becomes the Stage reported by the returned
			// instance, and lastStageChanged is set only for accepted changes.
			if(Stages.ContainsKey(value))
			{
				// ステージインスタンスのProcessStartを実行し
				// トリガーの遷移待ちの状態を作る
				var nextStage = Stages[value].ProcessStart(currentStage);
				
				// nullだったらアニメーション中にボタンが押されている状況
				// ので処理を何もせず抜ける。
				if(nextStage == null) return;
				
				// 現在時刻を保存
				lastStageChanged = DateTime.Now;
				
				// 再度ここでアニメーションを待ってあるタイミングに
				// ステージを更新する
				currentStage = nextStage.Stage;
			}	
		}	
	}

	public bool reConnectState;	// 接続が切れたあとにプレイしている場合はホームに戻る

	// ステージ整理
	void Start ()
	{
		Stages = new Dictionary<StoryStage, DanceBaseStage> ();
		
		var objectName = "DanceStoryManager"; 
		
		// Stages come from the children of a child object named DanceStoryManager. Each child
		// needs a DanceBaseStage with a distinct Stage, since Dictionary.Add throws on a duplicate
		// key.
		var stageRoot = transform.FindChild (objectName).transform;
		
		// stageRootしたにある DanceBaseStageクラスを継承している
		// ステージをすべてDictionaryに登録する
		for (var i = 0; i < stageRoot.childCount; i++) 
		{
			var danceBaseStage = stageRoot.GetChild (i).GetComponent<DanceBaseStage> ();
			Stages.Add (danceBaseStage.Stage, danceBaseStage);
			danceBaseStage.StoryManager = this;
		}
		
		// currentStage still holds its default, ConnectMoffBand, so that stage is asked to start
		// with itself as the previous stage.
		Stage = StoryStage.ConnectMoffBand;
	}

	// ステージの接続状態を常に取る
	void Update ()
	{
		if(CommonManager.GetUsingRenvevex())
		{
			// Checked every frame; only the connect stage may run without connectState.
			if (Stage != StoryStage.ConnectMoffBand && !danceManager.connectState) 
			{
				Reset ();
				danceManager.notConnectDialogView.SetActive(true);
			}
		}
	}

	// ステージをすべて初期化する
	public void Reset()
	{
		// Every stage is reset and set to Idling before Stage is set to ConnectMoffBand.
		foreach(var stage in Stages.Values)
		{
			stage.Reset ();
			
			stage.Status = StageStatus.Idling;
		}
		
		Stage = StoryStage.ConnectMoffBand;
		
		reConnectState = true;
		
		viewAnimator.SetInteger("viewState", 1);
		viewAnimator.SetTrigger("trigger");
	}
}
