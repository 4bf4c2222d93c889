using UnityEngine;

/// <summary>
/// First stage: waits for the band to connect when the band is in use, then hands over to the
/// Select stage.
/// </summary>
public class DanceConnectMoffBand : DanceBaseStage
{
	// Use this for initialization
	private void Start()
	{
		Initialize ();
	}
	
	// Update is called once per frame
	private void Update()
	{
	
		// Calls the empty base Process, not this override, so nothing runs twice.
		base.Process ();
		
		switch (this.Status)
		{
			case DanceStoryManager.StageStatus.Processing:
				Process();
				break;
		}
	}
	
	/// <summary>
	 /// ステージのゲーム初期状態にもどす
	 /// </summary>
	public override void Reset() {
		
	}
	
	/// <summary>
	 /// ステージをスタートさせる
	 /// </summary>
	public override DanceBaseStage ProcessStart(DanceStoryManager.StoryStage currentStage) {
		// Starts a connection only when the band is used and no reconnect is pending, so a dialog
		// reconnect does not start a second one.
		if(CommonManager.GetUsingRenvevex () && !StoryManager.reConnectState)
		{
			StoryManager.danceManager.MoffConnect ();
		}
		this.Status = DanceStoryManager.StageStatus.Processing;
		return this;
	}

	/// <summary>
	 /// ステージを進める
	 /// </summary>
	protected override void Process()
	{
		// Checked every frame while Processing. Without the band, the stage moves on at once.
		if(CommonManager.GetUsingRenvevex ())
		{
			//つながっていたら次のステージへ
			if (StoryManager.danceManager.connectState)
			{
				NextStage ();
			}
		}
		else
		{
			//つながってなくても次のステージへ
			NextStage ();
		}
	}
	
	/// <summary>
	 /// 次のステージに移行します
	 /// </summary>
	private void NextStage() {
		// Moves the view animator to state 1 and hands control to Select. Completed lets the next
		// stage see that this one finished.
		StoryManager.viewAnimator.SetInteger ("viewState", 1);
		this.Status = DanceStoryManager.StageStatus.Completed;
		StoryManager.Stage = DanceStoryManager.StoryStage.Select;
	}

	/// <summary>
	 /// 切れてるときのダイアログの再接続ボタンを押したときのイベント
	 /// </summary>
	public void ReConnectButtonClick()
	{
		//再接続中状態
		StoryManager.reConnectState = true;
		//非表示にする
		StoryManager.danceManager.notConnectDialogView.SetActive (false);
		// With the flag set, a later ProcessStart leaves reconnecting to this dialog.
		StoryManager.danceManager.MoffConnect();
	}
}
