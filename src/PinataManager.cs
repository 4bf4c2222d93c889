/*
 * Bridges the band plugin to the game: its event handlers track connection state, show the
 * progress view or the not-connect dialog, turn quaternion strings into yaw, pitch and roll plus a
 * per-sample rotation change, and raise shakeState when the band reports a magnitude event.
 * Handlers are attached in Start and detached in OnDisable. Other classes read connectState and
 * shakeState, and PinataFreeV2 clears shakeState after using it.
 */
using UnityEngine;
using System.Globalization;

public class PinataManager : MonoBehaviour {
	public GoogleAnalyticsV3 ga;
	public MoffPlugin moffPlugin;

	public GameObject progresView;
	public GameObject notConnectDialogView;

	/// <summary>
	/// Negated yaw in radians, captured when the device switch is pushed.
	/// </summary>
	public float headingOffset;

	/// <summary>
	/// True from a connect request until it finishes or times out; a disconnect during that window
	/// retries the connection.
	/// </summary>
	private bool connectingState;
	public bool connectState;

	private Quaternion previousQuat;

	public Vector3 euler;
	public Vector3 angularVelocity;

	public bool shakeState;

	void Start () {
		moffPlugin.MoffScanFinish += ScanFinish;
		moffPlugin.MoffConnectFinish += ConnectFinish;
		moffPlugin.MoffDisConnectFinish += DisConnectFinish;
		moffPlugin.MoffConnectTimeOut += ConnectTimeOut;
		moffPlugin.MoffPushDeviceSwitch += PushDeviceSwitch;
		moffPlugin.MoffQuaternion += QuaternionUpdate;
		moffPlugin.MoffDetectMagnitude += DetectMagnitude;

		previousQuat = new Quaternion (0.0f, 1.0f, 0.0f, 0.0f); 
		euler = new Vector3 (0.0f, 0.0f, 0.0f);
		angularVelocity = new Vector3 (0.0f, 0.0f, 0.0f);
	}

	void OnDisable(){
		moffPlugin.MoffScanFinish -= ScanFinish;
		moffPlugin.MoffConnectFinish -= ConnectFinish;
		moffPlugin.MoffDisConnectFinish -= DisConnectFinish;
		moffPlugin.MoffConnectTimeOut -= ConnectTimeOut;
		moffPlugin.MoffPushDeviceSwitch -= PushDeviceSwitch;
		moffPlugin.MoffQuaternion -= QuaternionUpdate;
		moffPlugin.MoffDetectMagnitude -= DetectMagnitude;
	}

	
	void Update () {
	}

	public void MoffConnect(){
		progresView.SetActive (true);

		MoffConnectFunction ();
	}

	public void  MoffConnectFunction(){


		connectingState = true;

		progresView.SetActive (true);

		string uuid = CommonManager.GetPlayerUUID ();

		// An empty stored UUID means there is no band to connect to, so the dialog is shown
		// instead.
		if (!uuid.Equals (string.Empty)) {
			moffPlugin.MoffConnectFunction (uuid, CommonManager.GetDominantHandforUUID (uuid));
		} else {
			notConnectDialogView.SetActive (true);
		}
	}

	public void ScanFinish(string str){
		progresView.SetActive (false);

		// A scan result of empty text or "[]" counts as nothing found.
		if (!str.Equals (string.Empty) && !str.Equals ("[]")) {
			MoffConnectFunction();
		} else {
			notConnectDialogView.SetActive(true);
		}
	}

	public void ConnectFinish (string str){
		ga.LogEvent (new EventHitBuilder().SetEventCategory("Moff Band").SetEventAction("Connects"));
		progresView.SetActive (false);

		connectingState = false;
		connectState = true;
	}

	public void ConnectTimeOut(){
		connectingState = false;
		progresView.SetActive (false);

		notConnectDialogView.SetActive (true);
	}

	public void DisConnectFinish (string str){
		ga.LogEvent (new EventHitBuilder().SetEventCategory("Moff Band").SetEventAction("Disconnects"));
		if (connectingState) {
			string uuid = CommonManager.GetPlayerUUID ();
			moffPlugin.MoffConnectFunction (uuid, CommonManager.GetDominantHandforUUID (uuid));
		}
		
		if (connectState) {
			// Clearing this makes PinataStoryManager.Update reset the story while the band is in
			// use.
			connectState = false;
		}
	}

	public void DetectMagnitude(string str){
		shakeState = true;
	}

	public void PushDeviceSwitch(string str){
		moffPlugin.MoffSetInitialHeadingOffsetFunction (str);
		headingOffset = -euler.x;
	}

	public void QuaternionUpdate(string str){
		// Expects comma-separated fields with x, y, z and w at positions 1 to 4; field 0 is not
		// read, and invariant culture keeps the decimal point parsing the same on any device
		// locale.
		string[] tmp = str.Split(',');
		float x = float.Parse (tmp [1], CultureInfo.InvariantCulture);
		float y = float.Parse (tmp [2], CultureInfo.InvariantCulture);
		float z = float.Parse (tmp [3], CultureInfo.InvariantCulture);
		float w = float.Parse (tmp [4], CultureInfo.InvariantCulture);
		Quaternion quaternion = new Quaternion (x, y, z, w);
		
		euler = quatToEuler (quaternion);
		// The change since the previous sample, converted to angles; it is per sample, not per
		// second.
		angularVelocity = quatToEuler (quaternion * Quaternion.Inverse (previousQuat));
		previousQuat = quaternion;
	}
	
	private Vector3 quatToEuler(Quaternion quat) {
		// check is the sine of pitch; values past 0.9999 are treated as straight up or down.
		float check = -2.0f * (quat.x * quat.z - quat.w * quat.y);
		float[] eul = new float[3]; // yaw, pitch, roll
		
		if (Mathf.Abs (check) > 0.9999f) {
			// edge case at check=1 causes issues (z*z/w*w are very rapidly changing values when x*y and y*z are close to 0.5 or -0.5), so using different math for the singularity:
			eul [1] = 1.5707964f * check; //. pitch -90 or 90 degrees
			eul [0] = Mathf.Atan2 (-quat.x * quat.y - quat.w * quat.z, 0.5f - quat.x * quat.x - quat.z * quat.z);
			eul [2] = 0; // no easy control of roll here
		} else {
			eul [1] = Mathf.Asin (check);
			
			eul [0] = Mathf.Atan2 (quat.x * quat.y + quat.w * quat.z, 0.5f - quat.y * quat.y - quat.z * quat.z);
			eul [2] = Mathf.Atan2 (quat.y * quat.z + quat.w * quat.x, 0.5f - quat.x * quat.x - quat.y * quat.y);
		}
		// Returns yaw, pitch and roll in radians, since Atan2 and Asin return radians.
		return new Vector3 (eul [0], eul [1], eul [2]);
	}

	public void BackHomeButtonClick(){
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Home", 0.5f);
	}
}
