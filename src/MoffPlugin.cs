/*
 * Connects a Unity scene to a band library that runs as a Java object on Android. The public
 * Moff*Function methods queue work onto the activity's UI thread. The public *CallBack methods
 * take the band's comma-separated messages, drop fixed field positions and raise the matching C#
 * events. The static moffLib is created by whichever queued call runs first, and init is repeated
 * before most library calls. moffUUIDs holds the last scan result or connect argument, and
 * moffUUIDList holds the bands still waiting to connect. Awake must fetch the activity first; a
 * connect then marks itself in progress and ends when every listed band has reported or when the
 * ten-second timeout fires.
 */
using UnityEngine;
using System;  
using System.Collections;  
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Every event starts with an empty delegate, so the callbacks can raise them directly even when
/// nothing has subscribed. moffLib and activity are static, so all instances share one library
/// object and one activity.
/// </summary>
public class MoffPlugin : MonoBehaviour
{
    //moff library
    private static AndroidJavaObject moffLib;

    //Android activity
    private static AndroidJavaObject activity = null;

    //moff band uuid
    private string moffUUIDs;

    //connect state
    private bool moffConnectState;

    //iPhone bluetooth state
    private bool isBluetoothOn;

    //moff band uuid list
    public ArrayList moffUUIDList = new ArrayList();

    //EventHandler
    //ScanDevice Finish
    public event Action<string> MoffScanFinish = delegate(string b) { };
    //Connect Finish
    public event Action<string> MoffConnectFinish = delegate(string b) { };
    //DisConnect Finish
    public event Action<string> MoffDisConnectFinish = delegate(string b) { };
    //Connect TimeOut
    public event Action MoffConnectTimeOut = delegate() { };
    //Moff Update BatteryLevel
    public event Action<string> MoffBatteryLevelChanged = delegate(string b) { };
    //Return DeviceSwitch
    public event Action<string> MoffPushDeviceSwitch = delegate(string b) { };
    //Accel
    public event Action<string> MoffAccel = delegate(string b) { };
    //Quaternion
    public event Action<string> MoffQuaternion = delegate(string b) { };
    //DetectVerticalMotion
    public event Action<string> MoffDetectVerticalMotion = delegate(string b) { };
    //ArmAttitudeChanged
    public event Action<string> MoffDetectArmAttitudeChanged = delegate(string b) { };
    //HandDirectionChanged
    public event Action<string> MoffHandDirectionChanged = delegate(string b) { };
    //DetectMagnitude
    public event Action<string> MoffDetectMagnitude = delegate(string b) { };
    //SedorUpdate
    public event Action<string> MoffSensorUpdate = delegate(string b) { };
    //AccelQuaternion
    public event Action<string> AccelQuaternion = delegate(string b) { };
    //Shake
    public event Action<string> MoffShake = delegate(string b) { };

    
    //ArmHorizontalAttitude_Type
    public enum ArmHorizontalAttitudeType : int
    {
        /// <summary>
        /// Values run 0 to 4 from Left to Right, with Base at 2 in the middle.
        /// </summary>
        Left = 0,

        LeftMiddle = 1,

        Base = 2,

        RightMiddle = 3,

        Right = 4
    };

    //ArmVerticalAttitude_Type
    public enum ArmVerticalAttitudeType : int
    {
        /// <summary>
        /// Values run 0 to 4 from Up to Down, with Base at 2 in the middle.
        /// </summary>
        Up = 0,
	
        BaseUp = 1,
	
        Base = 2,
	
        BaseDown = 3,
	
        Down = 4
    };


    //初回呼び出し
    public void Awake()
    {
        Debug.Log("MoffPlugin Awake");

        // The activity is the only route to the UI thread; methods that find it null log a message
        // and skip the Java calls.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    //コンポーネントがEnableになった時
    void OnEnable()
    {


    }

    //コンポーネントがDisableになった時
    void OnDisable()
    {
        // Disabling the component disconnects, but only when moffUUIDs already names bands.
        MoffDisConnectFunction();
    }

    //Update関数の1回目の呼び出しの直前
    void Start()
    {
        Debug.Log("MoffPlugin Start");
    }

    //フレームが更新された時
    void Update()
    {

        //AndroidのみBluetoothStatus確認
        AndroidBluetoothCheck();

    }

    //スキャンを開始する
    public void MoffScanFunction()
    {
        Debug.Log("MoffScan");

        if (activity != null)
        {
            // The runnable runs later on the Android UI thread, so the Java calls happen after
            // this method returns and in the order they were queued.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
               {
                   if (moffLib == null)
                   {
                       //create moff library
                       moffLib = new AndroidJavaObject("mobi.moff.moffunityplugin.MoffLib");
                   }
                   // init is repeated here with the application context, then start is called
                   // before scan. The list that later connects use is stored by OnMoffScanFinished
                   // or deviceListCallBack.
                   moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"));
                   moffLib.Call("start");
                   moffLib.Call("scan", new object[] { "MoffPlugin MoffScan" });
           	}));
        }
		else {
        	UnityEngine.Debug.Log("activity is null");
        }
    }

    //接続を開始する
    public void MoffConnectFunction()
    {
        Debug.Log("MoffConnect");

        // With no scan result or earlier connect to name the bands, it reports "error" as connect
        // does for an empty list.
        if (moffUUIDs != null && !moffUUIDs.Equals(string.Empty))
        {
            // The flag marks a connect in progress. onConnectedCallBack and OnMoffConnected clear
            // it when the pending list empties, and ConnectedTimeOut checks it after ten seconds.
            moffConnectState = true;

            // Each comma-separated name joins moffUUIDList as a band still waiting to connect.
            addMoffUUIDs(moffUUIDs);

            if (activity != null)
            {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
               {
                   if (moffLib == null)
                   {
                       moffLib = new AndroidJavaObject("mobi.moff.moffunityplugin.MoffLib");
                   }
                   moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"));
                   // The lambda reads the moffUUIDs field when it runs, not when it was queued, so
                   // a scan result stored in between changes which bands are sent.
                   moffLib.Call("startConnectDevices", new object[] { moffUUIDs });
               }));
            }
		else {
        	UnityEngine.Debug.Log("activity is null");
        }

            // The timeout starts even when activity is null and nothing was queued, so that case
            // ends in MoffConnectTimeOut.
            StartCoroutine(ConnectedTimeOut());
        }
        else
        {
            MoffConnectFinish.Invoke("error");
        }

    }

    //接続を開始する
    public void MoffConnectFunction(string str, string dominantHand)
    {
        Debug.Log("MoffConnect(str)");

        // The argument replaces moffUUIDs before it is checked, so an empty string also wipes the
        // stored scan list. str must not be null, because Equals is called on it.
        moffUUIDs = str;

        if (!moffUUIDs.Equals(string.Empty))
        {
            moffConnectState = true;

            addMoffUUIDs(str);

            if (activity != null)
            {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                if (moffLib == null)
                {
                    //create moff library
                    moffLib = new AndroidJavaObject("mobi.moff.moffunityplugin.MoffLib");
                }

                // 初期化
                Debug.Log("dominantHand="+dominantHand);
                // Only the exact string "left" passes 0 (Convert.ToInt32(false)) as init's second
                // argument; any other value, null included, passes 1. The same dominantHand string
                // also goes to setMotionDetectors.
                if(dominantHand == "left") {
                    moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"),System.Convert.ToInt32(false));
                } else {
                    moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"),System.Convert.ToInt32(true));
                }
                moffLib.Call("start");

                // 必要なのセンサーを起動する
                moffLib.Call("setMotionDetectors", moffUUIDs, dominantHand);

                // 手首に巻かれたデバイスに向かって接続シグナルを送信する
                moffLib.Call("tryToConnectMoff", moffUUIDs);

            }));
            }
        else {
        	UnityEngine.Debug.Log("activity is null");
        }

            StartCoroutine(ConnectedTimeOut());
        }
        else
        {
            MoffConnectFinish.Invoke("error");
        }

    }

    //接続を切断する
    public void MoffDisConnectFunction()
    {
        Debug.Log("MoffDisConnect");

        if (moffUUIDs != null && !moffUUIDs.Equals(string.Empty))
        {
            // The pending list is reset before the disconnect is queued, while moffUUIDs is kept,
            // so a later parameterless connect reuses the same bands. moffConnectState is left as
            // it is.
            moffUUIDList = new ArrayList();

            if (activity != null)
            {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                 {
                     if (moffLib == null)
                     {
                         moffLib = new AndroidJavaObject("mobi.moff.moffunityplugin.MoffLib");
                     }
                     moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"));
                     moffLib.Call("disconnect");
                 }));
            }
		else {
        	UnityEngine.Debug.Log("activity is null");
        }

        }

    }

    //InitialHeadingOffset値を設定
    public void MoffSetInitialHeadingOffsetFunction(string str)
    {
        //値設定
        if (activity != null)
        {
            Debug.Log("MoffLib SetInitialHeadingOffset");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
          {
              // This runnable does not create moffLib, so a queued call from another method must
              // already have created it. The offset string goes to the library unchanged.
              moffLib.Call("setInitialHeadingOffset", str);
          }));
        }
		else {
        	UnityEngine.Debug.Log("activity is null");
        }

    }

    //ios用
	//BluetoothStatus確認
	public bool IOSBluetoothCheck()
	{
        //android用
        AndroidBluetoothCheck();

        // isBluetoothOn is assigned inside the queued runnable, so the value returned here may
        // come from an earlier check, such as one queued by Update, rather than from the one just
        // queued.
        return isBluetoothOn;
	}

    //android用
    //BluetoothStatus確認
    public void AndroidBluetoothCheck()
    {
        // Called every frame from Update, this queues one init and one Bluetooth query per frame.
        // With activity null it does nothing, and isBluetoothOn keeps its last value, which starts
        // as false.
        if (activity != null)
        {
            //処理
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
      {
          if (moffLib == null)
          {
              //create moff library
              moffLib = new AndroidJavaObject("mobi.moff.moffunityplugin.MoffLib");
          }
          moffLib.Call("init", activity.Call<AndroidJavaObject>("getApplicationContext"));
          isBluetoothOn = moffLib.Call<bool>("isBluetoothPoweredOn");
      }));
        }
    }

    //MoffScanFinish
    protected virtual void OnMoffScanFinished(string message)
    {
        Debug.Log(string.Format("Scan Finished {0}", message));
        // The raw message is stored as moffUUIDs without the bracket and space stripping that
        // deviceListCallBack applies.
        moffUUIDs = message;
        MoffScanFinish(message);
    }

    //device call back(iOSのみ使用)
    public void deviceListCallBack(string str)
    {
        Debug.Log("deviceList=" + str);
        // Turns a bracketed list such as "[A, B]" into "A,B", the form addMoffUUIDs splits on
        // commas.
        str = str.Replace("[", string.Empty);
        str = str.Replace("]", string.Empty);
        str = str.Replace(" ", string.Empty);
        moffUUIDs = str;
        MoffScanFinish(str);
    }

    //MoffConnected
    protected virtual void OnMoffConnected(string message)
    {
        Debug.Log(string.Format("Connected {0}", message));

        // Only the first matching entry is removed. A name not in the list is ignored, but it can
        // still end the connect if the list is already empty.
        removeMoffUUIDs(message);

        // Example: connecting "A,B" fills the list with A and B. A's report leaves B, so nothing
        // is raised. B's report empties the list, clears the flag and raises MoffConnectFinish
        // with "B".
        if (moffUUIDList.Count == 0 && moffConnectState == true)
        {
            moffConnectState = false;
            MoffConnectFinish(message);
        }
    }

    //MoffConnectedError
    protected virtual void OnMoffConnectedError(string message)
    {
        Debug.Log(string.Format("Connected Error {0}", message));
    }

    // Called From Native
    // @args String device - your connected band
    // @return None
    public void onConnectedCallBack(string device)
    {
        Debug.Log("connected device=" + device);

        removeMoffUUIDs(device);

        // Same rule as OnMoffConnected: the event carries the last band to report, and clearing
        // the flag first keeps it to one event per connect.
        if (moffUUIDList.Count == 0 && moffConnectState == true)
        {
            moffConnectState = false;
            MoffConnectFinish(device);
        }
    }

    //一定時間経っても接続中ならタイムアウトを通知する
    public IEnumerator ConnectedTimeOut()
    {
        // Fires only if some band is still pending after ten seconds; a late connect after that
        // still raises MoffConnectFinish. The pending list is cleared, so a band that never
        // reported does not hold back the next connect.
        yield return new WaitForSeconds(10);
        // Each connect starts its own coroutine, so one left from an earlier attempt can fire
        // during a newer attempt that began less than ten seconds ago.
        if (moffConnectState == true)
        {
            Debug.Log("MoffConnectTimeOut");
            moffUUIDList = new ArrayList();
            MoffConnectTimeOut();
        }
    }

    //MoffDisconnected
    protected virtual void OnMoffDisconnected(string message)
    {
        Debug.Log(string.Format("Disconnected {0}", message));
        MoffDisConnectFinish(message);
    }

    // Called From Native
    // @args String device - your disconnected band
    // @return None
    public void onDisconnectedCallBack(string device)
    {
        Debug.Log("disconnected device=" + device);

        // The device string is passed on as received, with no fields dropped.
        MoffDisConnectFinish(device);
    }

    //MoffBatteryLevelChanged
    protected virtual void OnMoffBatteryLevelChanged(string message)
    {
        Debug.Log(string.Format("BatteryLevelChanged {0}", message));
        MoffBatteryLevelChanged(message);
    }

    // Called From Native
    // @args String returnString - your band name + "," + batteryLevel
    // @return None
    public void onBatteryLevelChangedCallBack(string str)
    {
        Debug.Log("Call onBatteryLevelChanged From Native. (" + str + ")");

        int[] unplugNumbers = new int[] { 1 };
        // Index 1 is dropped before the event is raised; ResponceStringUnplug shows how positions
        // are removed.
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffBatteryLevelChanged(str);
    }

    //MoffPushDeviceSwitch
    protected virtual void OnMoffPushDeviceSwitch(string message)
    {
        Debug.Log(string.Format("PushDeviceSwitch {0}", message));
        MoffPushDeviceSwitch(message);
    }

    // Called From Native
    // @args String returnString - your band name + "," + switchButton
    // @return None
    public void onControlButtonPressedCallBack(string str)
    {
        Debug.Log("Call onControlButtonPressed From Native. (" + str + ")");

        int[] unplugNumbers = new int[] { 1 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffPushDeviceSwitch(str);
    }

    //MoffAccel
    protected virtual void OnMoffAccel(string message)
    {
        Debug.Log(string.Format("Accel {0}", message));
        // The shake check runs first and parses the message as numbers, so a short or non-numeric
        // message throws there and MoffAccel is never raised.
        ShakeCallBack(message);
        MoffAccel(message);
    }

    // Called From Native
    // @args String message - your band name + "," + x + "," + y + "," + z
    // @return None
    public void onAccelCallBack(string str)
    {
        Debug.Log("Call Accel From Native. (" + str + ")");

        int[] unplugNumbers = new int[] { 1 };
        str = ResponceStringUnplug(str, unplugNumbers);
        // Same order as OnMoffAccel, but here the shake check sees the message after index 1 is
        // removed.
        ShakeCallBack(str);
        MoffAccel(str);
    }


    //Shakeかどうか判定
    public void ShakeCallBack(string str)
    {

        // Expects the band name and then x, y and z at indexes 0 to 3, the layout left after index
        // 1 is removed. A shorter message or a non-numeric field throws; the band's numbers use a
        // dot as the decimal point in every locale.
        string[] array = str.Split(',');
        float x = float.Parse(array[1], CultureInfo.InvariantCulture);
        float y = float.Parse(array[2], CultureInfo.InvariantCulture);
        float z = float.Parse(array[3], CultureInfo.InvariantCulture);
        // Example: x = 1, y = 1, z = 0.5 gives a length of sqrt(2.25) = 1.5, which meets the
        // threshold and raises MoffShake with the band name.
        float length = Mathf.Sqrt(x * x + y * y + z * z);
        if (length >= 1.5)
        {
            Debug.Log("test length " + length + array[0]);
            MoffShake(array[0]);
        }
    }



    //MoffQuaternion
    protected virtual void OnMoffQuaternion(string message)
    {
        Debug.Log(string.Format("Quaternion {0}", message));
        MoffQuaternion(message);
    }

    // Called From Native
    // @args String message - your band name + "," + r + "," + i + "," + j + "," + k
    // @return None

    public void onQuaternionCallBack(string str)
    {
        Debug.Log("Call Quaternion From Native. (" + str + ")");

        int[] unplugNumbers = new int[] { 1 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffQuaternion(str);
    }

    //OnMoffDetectVerticalMotion
    protected virtual void onMoffDetectVerticalMotion(string message)
    {
        Debug.Log(string.Format("DetectVerticalMotion {0}", message));
        // Unlike the other protected handlers, this one also drops index 1 before raising its
        // event.
        int[] unplugNumbers = new int[] { 1 };
        message = ResponceStringUnplug(message, unplugNumbers);
        MoffDetectVerticalMotion(message);
    }

    // Called From Native
    // @args String message - your band name + "," + "Up|BaseUp|Base|BaseDown|Down"
    // @return None
    public void onDetectVerticalMotionCallBack(string str)
    {
        Debug.Log("Call onDetectVerticalMotionCallBack From Native. (" + str + ")");
        // Indexes 1 and 2 are dropped, so "A,B,C,D" reaches the event as "A,D".
        int[] unplugNumbers = new int[] { 1, 2 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffDetectVerticalMotion(str);
    }


    //OnMoffDetectArmAttitudeChanged
    protected virtual void onMoffDetectArmAttitudeChanged(string message)
    {
        Debug.Log(string.Format("DetectArmAttitudeChanged {0}", message));
        MoffDetectArmAttitudeChanged(message);
    }

    // Called From Native
    // @args String message - your band name + "," + verticalArmAttitude + "," + horizontalArmAttitude + "," + "swingingArm" + "," + "forwardAndBackForce(for Sample)" + "," + "leftSpinForce(for Sample)"
    // @return None
    public void onDetectArmAttitudeChangedCallbBack(string str)
    {
        Debug.Log("Call onDetectArmAttitudeChangedCallbBack From Native. (" + str + ")");
        // Drops 1, 2 and 3, so the six fields "A,B,C,D,E,F" become "A,E,F".
        int[] unplugNumbers = new int[] { 1, 2, 3 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffDetectArmAttitudeChanged(str);
    }

    //OnMoffHandDirectionChanged
    protected virtual void onMoffHandDirectionChanged(string message)
    {
        Debug.Log(string.Format("DetectArmAttitudeChanged {0}", message));
        MoffHandDirectionChanged(message);
    }

    public void onHandDirectionChangedCallBack(string str)
    {
        Debug.Log("Call onHandDirectionChangedCallBack From Native. (" + str + ")");
        // Drops the same positions as the arm attitude callback.
        int[] unplugNumbers = new int[] { 1, 2, 3 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffHandDirectionChanged(str);
    }


    //OnMoffDetectMagnitude
    protected virtual void onMoffDetectMagnitude(string message)
    {
        Debug.Log(string.Format("DetectMagnitude {0}", message));
        MoffDetectMagnitude(message);
    }

    // Called From Native
    // @args String message - your band name + "," + "swingStrength"
    // @return None
    public void onDetectMagnitudeCallBack(string str)
    {
        Debug.Log("Call onDetectMagnitude From Native. (" + str + ")");
        // Drops 1 and 3 but keeps index 2, so "A,B,C,D" becomes "A,C".
        int[] unplugNumbers = new int[] { 1, 3 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffDetectMagnitude(str);
    }

    //MoffSensorUpdate
    protected virtual void OnMoffSensorUpdate(string message)
    {
        Debug.Log(string.Format("SensorUpdate {0}", message));
        MoffSensorUpdate(message);
    }


    // Called From Native
    // @args String message - your band name + "," + quaternion
    //                                             + "," + acc + "," + angle velocity
    //                                             + "," + angle
    //                                             + "," + geomagnetism
    //                                             + "," + forward hand direction(Vector3)
    //                                             + "," + forward arm direction(Vector3)
    //                                             + "," + vertical arm attitude(STRING)
    //                                             + "," + horizontal arm attitude(STRING)
    // @return None
    public void onSensorUpdateCallBack(string str)
    {
        Debug.Log("Call onSensorUpdate From Native. (" + str + ")");
        int[] unplugNumbers = new int[] { 1 };
        str = ResponceStringUnplug(str, unplugNumbers);
        MoffSensorUpdate(str);
    }



    //OnMoffAccelQuaternion
    protected virtual void OnMoffAccelQuaternion(string message)
    {
        Debug.Log(string.Format("AccelQuaternion {0}", message));
        AccelQuaternion(message);
    }

    // Called From Native
    // @args String message - your band name + "," + Quaternion + "," + Acc + "," + rawQuaternionX
    // @return None
    public void onAccelQuaternionCallBack(string str)
    {
        Debug.Log("Call AccelQuaternion From Native. (" + str + ")");
        // Drops 1, 5 and 6, so "A,B,C,D,E,F,G,H" becomes "A,C,D,E,H".
        int[] unplugNumbers = new int[] { 1, 5, 6 };
        str = ResponceStringUnplug(str, unplugNumbers);
        AccelQuaternion(str);
    }


    public void onDetectHorizontalArmAttitudeChangedCallBack(string str)
    {
        // Only logs; no event is raised for this message.
        Debug.Log("Call onDetectHorizontalArmAttitudeChangedCallBack From Native. (" + str + ")");
    }


    private void addMoffUUIDs(string str)
    {
        string[] deviceUUIDs = str.Split(new char[] { ',' });
        foreach (string item in deviceUUIDs)
        {
            // Names already in the list are skipped, so "A,A,B" adds A and B once. An empty field,
            // as from a trailing comma, is added as an empty entry.
            if (moffUUIDList.IndexOf(item) == -1)
            {
                moffUUIDList.Add(item);
            }
        }
    }

    private void removeMoffUUIDs(string str)
    {
        // Removes only the first match; an unknown name leaves the list unchanged.
        if (moffUUIDList.IndexOf(str) != -1)
        {
            moffUUIDList.RemoveAt(moffUUIDList.IndexOf(str));
        }
    }

    private string getMoffUUIDsSeparatedValue()
    {
        // The cast works because only strings are ever added. The result is the comma-separated
        // form that addMoffUUIDs splits.
        string[] array = (string[])moffUUIDList.ToArray(typeof(string));
        return String.Join(",", array);
    }

    private string ResponceStringUnplug(string str, int[] numbers)
    {
        string restr = string.Empty;

        string[] array = str.Split(',');
        for (var i = 0; i < array.Length; i++)
        {
            // Fields whose position is in numbers are skipped and the rest are rejoined with
            // commas; for example, "A,B,C,D" with {1, 3} gives "A,C". Positions past the end are
            // ignored, and an empty message comes back empty.
            if (Array.IndexOf(numbers, i) == -1)
            {
                // The first field is assigned without a comma, which relies on index 0 being kept.
                // Every caller keeps it; dropping it would make the result start with a comma.
                if (i == 0)
                {
                    restr = array[i];
                }
                else
                {
                    restr = restr + "," + array[i];
                }
            }
        }
        return restr;
    }

    //For Unity
    //ArmVerticalAttitudeType
    public static ArmVerticalAttitudeType StringForArmVerticalAttitudeValue(string value)
    {
        // Unrecognized text, null included, maps to Base, the middle value.
        switch (value)
        {
            case "Up":
                return ArmVerticalAttitudeType.Up;
            case "BaseUp":
                return ArmVerticalAttitudeType.BaseUp;
            case "Base":
                return ArmVerticalAttitudeType.Base;
            case "BaseDown":
                return ArmVerticalAttitudeType.BaseDown;
            case "Down":
                return ArmVerticalAttitudeType.Down;
            default:
                return ArmVerticalAttitudeType.Base;
        }
    }

    //ArmHorizontalAttitudeType
    public static ArmHorizontalAttitudeType StringForArmHorizontalAttitudeValue(string value)
    {
        // Same fallback: any other text, null included, gives Base.
        switch (value)
        {
            case "Left":
                return ArmHorizontalAttitudeType.Left;
            case "LeftMiddle":
                return ArmHorizontalAttitudeType.LeftMiddle;
            case "Base":
                return ArmHorizontalAttitudeType.Base;
            case "RightMiddle":
                return ArmHorizontalAttitudeType.RightMiddle;
            case "Right":
                return ArmHorizontalAttitudeType.Right;
            default:
                return ArmHorizontalAttitudeType.Base;
        }
    }
}
