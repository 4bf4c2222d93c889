/*
 * Connects the wrist band through MoffPlugin and keeps the connection and shake flags that other
 * scripts poll. Plugin events are hooked only while the component is enabled, so callbacks that
 * arrive while it is disabled are missed. MoffConnect shows the progress view and asks the plugin
 * to connect with the player's saved id and dominant hand. ConnectFinish then hides the progress
 * view, while ConnectTimeOut hides it and shows the not-connected dialog.
 */
using UnityEngine;

public class NumbersManager : MonoBehaviour
{
    public MoffPlugin moffPlugin;

    public GameObject progresView;
    public GameObject notConnectDialogView;

    /// <summary>
    /// Set by MoffConnect and cleared by ConnectFinish or ConnectTimeOut; a disconnect that arrives
    /// while it is set is treated as part of connecting.
    /// </summary>
    private bool connectingState;
    public bool connectState;

    // Raised by the band's magnitude event; the counting stages clear it once they have used it.
    public bool shakeState;

    void OnEnable()
    {
        moffPlugin.MoffConnectFinish += ConnectFinish;
        moffPlugin.MoffDisConnectFinish += DisConnectFinish;
        moffPlugin.MoffConnectTimeOut += ConnectTimeOut;
        moffPlugin.MoffDetectMagnitude += DetectMagnitude;
    }

    void OnDisable()
    {
        moffPlugin.MoffConnectFinish -= ConnectFinish;
        moffPlugin.MoffDisConnectFinish -= DisConnectFinish;
        moffPlugin.MoffConnectTimeOut -= ConnectTimeOut;
        moffPlugin.MoffDetectMagnitude -= DetectMagnitude;
    }

    public void MoffConnect()
    {
        connectingState = true;

        progresView.SetActive(true);

        string uuid = CommonManager.GetPlayerUUID();

        if (!uuid.Equals(string.Empty))
        {
            moffPlugin.MoffConnectFunction(uuid, CommonManager.GetDominantHandforUUID(uuid));
        }
        else
        {
            notConnectDialogView.SetActive(true);
        }
    }

    public void ConnectFinish(string str)
    {
        progresView.SetActive(false);

        connectingState = false;
        connectState = true;
    }

    public void ConnectTimeOut()
    {
        connectingState = false;
        progresView.SetActive(false);

        notConnectDialogView.SetActive(true);
    }

    public void DisConnectFinish(string str)
    {
        // A drop during a pending connect starts a new connect with the same saved id instead of
        // giving up.
        if (connectingState)
        {
            string uuid = CommonManager.GetPlayerUUID();
            moffPlugin.MoffConnectFunction(uuid, CommonManager.GetDominantHandforUUID(uuid));
        }

        connectState = false;
    }

    public void DetectMagnitude(string str)
    {
        shakeState = true;
    }

    public void BackHomeButtonClick()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
    }
}
