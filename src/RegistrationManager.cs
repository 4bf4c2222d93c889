/*
 * Bridges the band plugin and the registration steps: Scan starts a plugin scan, ScanFinish
 * filters out already registered UUIDs and asks the plugin to connect, and the connect,
 * disconnect, timeout and shake callbacks update flags that the steps poll each frame.
 * connectState is read by the power-on step and the story manager, shakeState by the swing step,
 * and playerData is filled in step by step and registered by the confirm step.
 */
using UnityEngine;

public class RegistrationManager : MonoBehaviour {
    // MOFFバンドのリード処理をしているプラグイン
    public MoffPlugin renvevexPlugin;

    // 接続中のView
    public GameObject progresView;

    // 接続できなかったPopUp
    public GameObject notConnectDialogView;

    public PlayerData playerData = new PlayerData();

    // スキャンしたMOFFバンドの数
    public int scanCount;
    // スキャンしたMOFFバンドのUUID
    private string scanUUIDs;

    // 接続中状態を管理する
    bool connectingState;

    // 接続状態を管理する
    public bool connectState;

    // MOFFバンドをシェイクしたかどうか
    public bool shakeState;

	// Use this for initialization
	void OnEnable () {
        // Handlers added here are removed in OnDisable, so each enable registers them once and a
        // disabled manager receives no plugin callbacks.
        renvevexPlugin.MoffScanFinish += ScanFinish;
        renvevexPlugin.MoffConnectFinish += ConnectFinish;
        renvevexPlugin.MoffDisConnectFinish += DisConnectFinish;
        renvevexPlugin.MoffConnectTimeOut += ConnectTimeOut;

        renvevexPlugin.MoffShake += shakeCheck;
	}

    void OnDisable()
    {
        renvevexPlugin.MoffScanFinish -= ScanFinish;
        renvevexPlugin.MoffConnectFinish -= ConnectFinish;
        renvevexPlugin.MoffDisConnectFinish -= DisConnectFinish;
        renvevexPlugin.MoffConnectTimeOut -= ConnectTimeOut;

        renvevexPlugin.MoffShake -= shakeCheck;
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// BackButtonClick for RenvevexBand connect not found view.
    /// </summary>
    public void BackButtonClick()
    {
        notConnectDialogView.SetActive(false);
    }

    /// <summary>
    /// スキャン完了処理
    /// </summary>
    /// <param name="str">String.</param>
    public void ScanFinish(string str)
    {
        // str is a comma-separated UUID list. When saved players exist, only UUIDs for which
        // CheckPlayerDataforUUID returns false are kept; for example "a,b,c" with b registered
        // gives "a,c" and scanCount 2. With no saved list the input is kept whole.
        string newUUIDs = string.Empty;
        string[] strs = str.Split(',');
        var list = FileController.Load("PlayerData");
        if (list != null) {
            for (var i = 0; i < strs.Length; i++) {
                if (!CommonManager.CheckPlayerDataforUUID(strs[i])) {
                    if (newUUIDs.Equals(string.Empty)) {
                        newUUIDs = strs[i];
                    } else {
                        newUUIDs = newUUIDs + "," + strs[i];
                    }
                }
            }
        } else {
            newUUIDs = str;
        }

        strs = newUUIDs.Split(',');
        // スキャンしたバンドの数
        scanCount = newUUIDs.Equals(string.Empty) ? 0 : strs.Length;

        // Both an empty result and the literal "[]" count as nothing found and show the
        // not-connected dialog instead of connecting.
        if (!newUUIDs.Equals(string.Empty) && !newUUIDs.Equals("[]")) {
            scanUUIDs = newUUIDs;
            connectingState = true;
            renvevexPlugin.MoffConnectFunction(scanUUIDs, string.Empty);
        } else {
            progresView.SetActive(false);
            notConnectDialogView.SetActive(true);
        }
    }

    /// <summary>
    /// バンド接続完了処理
    /// </summary>
    /// <param name="str">String.</param>
    public void ConnectFinish(string str)
    {
        progresView.SetActive(false);
        connectingState = false;
        // 接続完了
        connectState = true;
    }

    /// <summary>
    /// バンド接続を終了をした処理
    /// </summary>
    public void ConnectTimeOut() {
        connectingState = false;
        progresView.SetActive(false);
        notConnectDialogView.SetActive(true);
    }

    // 切断するたびにXcode側から呼び出される
    public void DisConnectFinish(string str)
    {
        // 接続中なら切断した時に再度接続を試みる
        if (connectingState) {
            // connectingState stays true between the connect request and ConnectFinish or
            // ConnectTimeOut, so a disconnect in that window retries the connection.
            renvevexPlugin.MoffConnectFunction();
        }
        // 切断したらfalse
        if (connectState) {
            // Clearing connectState after the flow has passed the power-on step makes the story
            // manager show the dialog and reset the flow.
            connectState = false;
        }
    }

    /// <summary>
    /// Shake check.
    /// </summary>
    public void shakeCheck(string uuid)
    {
        // Only the first shake after UUID is emptied is recorded; later shakes are ignored until
        // the swing step clears UUID again.
        if (playerData.UUID.Equals(string.Empty)) {
            shakeState = true;
            playerData.UUID = uuid;
        }
    }

    /// <summary>
    /// BluetoothScan.
    /// </summary>
    public void Scan()
    {
        progresView.SetActive(true);
        renvevexPlugin.MoffScanFunction();
    }

    /// <summary>
    /// Bluetooth切断.
    /// </summary>
    public void DisConnect()
    {
        renvevexPlugin.MoffDisConnectFunction();
    }

    /// <summary>
    /// Bluetoothの起動状態を確認
    /// </summary>
    /// <returns>The check.</returns>
    public bool BluetoothCheck()
    {
        return renvevexPlugin.IOSBluetoothCheck();
    }

    /// <summary>
    /// The player info text.
    /// </summary>
    /// <returns>The player info text.</returns>
    public string ShowPlayerInfoText()
    {
        return playerData.UUID + "\n" + playerData.playerName + "\n" + playerData.dominantHand;
    }
}
