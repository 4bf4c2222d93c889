/*
 * Keeps the connection to the band through MoffPlugin events. It exposes what the band reports as
 * public fields: connectState, shakeStateFreeze, shakeStateFollow and the arm attitudes, which the
 * dance stages poll each frame. Connecting uses the stored player UUID and its dominant hand. A
 * missing UUID, an empty scan or a timeout opens notConnectDialogView, and progresView is shown
 * while an attempt is pending.
 */
using UnityEngine;
using System.Globalization;

public class DanceManager : MonoBehaviour
{
	public MoffPlugin moffPlugin;
	public GoogleAnalyticsV3 ga;

	public GameObject progresView;
	public GameObject notConnectDialogView;

	private bool connectingState;

	public bool connectState;
	public bool shakeStateFreeze;
	public bool shakeStateFollow;

	public MoffPlugin.ArmVerticalAttitudeType armVerticalAttitudeType;
	public MoffPlugin.ArmHorizontalAttitudeType armHorizontalAttitudeType;

	// Use this for initialization
	void OnEnable ()
	{
		// All band events are handled here and copied into public fields, which the stage scripts
		// read each frame. OnDisable removes them, so they are added again on each enable.
		moffPlugin.MoffScanFinish += ScanFinish;
		moffPlugin.MoffConnectFinish += ConnectFinish;
		moffPlugin.MoffDisConnectFinish += DisConnectFinish;
		moffPlugin.MoffConnectTimeOut += ConnectTimeOut;
		moffPlugin.MoffSensorUpdate += SensorUpdate;
		moffPlugin.MoffDetectMagnitude += DetectMagnitude;
		moffPlugin.MoffAccel += Accel;
		moffPlugin.MoffShake += Shake;
		moffPlugin.MoffPushDeviceSwitch += PushDeviceSwitch;
	}
	
	void OnDisable()
	{
		moffPlugin.MoffScanFinish -= ScanFinish;
		moffPlugin.MoffConnectFinish -= ConnectFinish;
		moffPlugin.MoffDisConnectFinish -= DisConnectFinish;
		moffPlugin.MoffConnectTimeOut -= ConnectTimeOut;
		moffPlugin.MoffSensorUpdate -= SensorUpdate;
		moffPlugin.MoffDetectMagnitude -= DetectMagnitude;
		moffPlugin.MoffAccel -= Accel;
		moffPlugin.MoffShake -= Shake;
		moffPlugin.MoffPushDeviceSwitch -= PushDeviceSwitch;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void MoffConnect()
	{
		Debug.Log ("MoffConnect");

		progresView.SetActive (true);
		
		MoffConnectFunction ();
	}

	// MoffConnectを呼ぶ
	public void MoffConnectFunction()
	{
		// Marks a pending attempt so DisConnectFinish can retry it; ConnectFinish and
		// ConnectTimeOut clear it.
		connectingState = true;

		progresView.SetActive (true);
		
		string uuid = CommonManager.GetPlayerUUID ();
		
		// An empty UUID means there is no stored player to connect, so the dialog opens instead.
		if (!uuid.Equals (string.Empty)) {
			moffPlugin.MoffConnectFunction (uuid, CommonManager.GetDominantHandforUUID (uuid));
		} else {
			//Connectのダイアログを出す
			
			notConnectDialogView.SetActive (true);
		}
	}
	
	// Moff Bandスキャンを終了する
	public void ScanFinish(string str)
	{
		progresView.SetActive (false);
		
		// A result that is an empty string or [] counts as no band found.
		if(!str.Equals(string.Empty) && !str.Equals("[]"))
		{
			MoffConnectFunction();
		}
		else
		{
			//Connectのダイアログを出す
			
			notConnectDialogView.SetActive(true);
		}
	}
	
	// Moff Bandとつなげる
	public void ConnectFinish(string str)
	{
		ga.LogEvent(
			new EventHitBuilder()

			.SetEventCategory("Moff Band")
            .SetEventAction("Connects")
			);

		Debug.Log ("Moff Band Connects");
		
		progresView.SetActive (false);
		
		connectingState = false;
		// DanceStoryManager.Update checks connectState; when it is false outside the connect stage
		// and the band is in use, the story is reset.
		connectState = true;
	}
	
	// Moff Bandと話つながらなかったら
	public void ConnectTimeOut()
	{
		Debug.Log ("Moff Band Connection Timeout ");
		
		connectingState = false;
		progresView.SetActive (false);
		
		//Connectのダイアログを出す
		
		notConnectDialogView.SetActive (true);
	}
	
	// Moff Bandとの接続が切れたら
	public void DisConnectFinish(string str)
	{
		ga.LogEvent(
			new EventHitBuilder()
			
			.SetEventCategory("Moff Band")
			.SetEventAction("Disconnects")
			);

		Debug.Log ("Moff Band Disconnects");
		
		// A disconnect during a pending attempt retries with the same stored UUID.
		if (connectingState) {
			//接続中にモフの電源を切る際の再接続処理
			string uuid = CommonManager.GetPlayerUUID ();
			
			moffPlugin.MoffConnectFunction (uuid, CommonManager.GetDominantHandforUUID (uuid));
		}
		
		if (connectState) {
			connectState = false;
		}
	}
	
	// Moff Bandセンサーが更新された
	public void SensorUpdate(string str)
	{
		// Expects a comma-separated record with at least 10 fields; fields 8 and 9 hold the
		// vertical and horizontal arm attitude.
		string[] str2 = str.Split(',');
		
		armVerticalAttitudeType = MoffPlugin.StringForArmVerticalAttitudeValue(str2[8]);
		armHorizontalAttitudeType = MoffPlugin.StringForArmHorizontalAttitudeValue(str2[9]);
	}
	
	public void Accel(string str)
	{
		string[] str2 = str.Split(',');
		
		// Fields 1 to 3 are the axes; InvariantCulture keeps the period as the decimal mark on any
		// device locale.
		float x = float.Parse(str2[1], CultureInfo.InvariantCulture);
		float y = float.Parse(str2[2], CultureInfo.InvariantCulture);
		float z = float.Parse(str2[3], CultureInfo.InvariantCulture);
		
		// Shaking means a magnitude of at least 1.25: (1, 0.8, 0) gives about 1.28 and counts, (1,
		// 0.5, 0.5) gives about 1.22 and does not. The flag follows each sample.
		float strength = Mathf.Sqrt( (x*x) + (y*y) + (z*z) );
		
		if(strength >= 1.25)
		{
			shakeStateFreeze = true;
		}
		else
		{
			shakeStateFreeze = false;
		}
	}
	
	public void DetectMagnitude(string str)
	{
		// Set on any detection and never cleared in this class.
		shakeStateFollow = true;
	}
	
	// Moff Bandが振られた
	public void Shake(string uuid)
	{
	}
	
	public void PushDeviceSwitch(string str)
	{
		// Passes the event's string straight on to set the initial heading offset.
		moffPlugin.MoffSetInitialHeadingOffsetFunction (str);
	}
	
	public void BackHomeButtonClick()
	{
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
	}
}
