/*
 * Drives a record-and-play screen. On start it connects the motion band through the plugin when
 * the band is in use, or else opens the description, and it tries to load a recording saved
 * earlier. Holding the record button captures up to 5 s from the default microphone, which is
 * saved on release or when time runs out. Once a recording exists, each band magnitude event plays
 * it back, at most once per 0.5 s. If no recording is started and nothing is played back within 20
 * s, a voice prompt plays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RecorderManager : MonoBehaviour
{
	public MoffPlugin renvevexPlugin;

	public GoogleAnalyticsV3 ga;
	
	public GameObject progresView;

	public GameObject notConnectDialogView;

	public GameObject descriptionView;

    public GameObject noRecordImage;

    public GameObject playButton;

    public GameObject msgText;

    public GameObject recordAnimation;

	public AudioSource recordAudioSource;

	public AudioSource effectAudioSource;

	public AudioSource vocalAudioSource;

	private AudioClip recordAudioClip;

    public AudioClip buttonUpAudioClip;

    public AudioClip buttonDownAudioClip;

	/// <summary>
	/// True from a connect request until it finishes or times out; together with connectState it
	/// decides whether Update shows the not-connected dialog.
	/// </summary>
	private bool connectingState;
	
	private bool connectState;

	private bool shakeWaitState;

	private bool microphoneStartState;

	/// <summary>
	/// True once a recording exists, from a release, a timeout or a loaded file; playback on shake
	/// needs it.
	/// </summary>
	private bool microphoneEndState;

	/// <summary>
	/// Set by recording or by playback so the delayed voice prompt stays silent.
	/// </summary>
	private bool announcementState;

	/// <summary>
	/// Seconds before the voice prompt.
	/// </summary>
	private int ANNOUNCEMENT_TIMER = 20;

	// Corutine
	private IEnumerator recodeAutoStop;
	
	private IEnumerator announcement;

	private IEnumerable description;

	void Start()
	{
		renvevexPlugin.MoffScanFinish += new System.Action<string>(ScanFinish);
		renvevexPlugin.MoffConnectFinish += new System.Action<string>(ConnectFinish);
		renvevexPlugin.MoffDisConnectFinish += new System.Action<string>(DisConnectFinish);
		renvevexPlugin.MoffConnectTimeOut += new System.Action(ConnectTimeOut);
		renvevexPlugin.MoffDetectMagnitude += new System.Action<string>(DetectMagnitude);

		if (CommonManager.GetUsingRenvevex()) {
			connectingState = true;
			RenvevexConnect();
		} else {
			descriptionView.GetComponent<DescriptionManager>().StartDescription();
		}

		StartCoroutine(Announcement(ANNOUNCEMENT_TIMER));

		StartCoroutine(LoadAudio());
	}

	void OnDisable()
	{
		// A new delegate for the same method on this object equals the one added, so each -=
		// removes the matching handler.
		renvevexPlugin.MoffScanFinish -= new System.Action<string>(ScanFinish);
		renvevexPlugin.MoffConnectFinish -= new System.Action<string>(ConnectFinish);
		renvevexPlugin.MoffDisConnectFinish -= new System.Action<string>(DisConnectFinish);
		renvevexPlugin.MoffConnectTimeOut -= new System.Action(ConnectTimeOut);
		renvevexPlugin.MoffDetectMagnitude -= new System.Action<string>(DetectMagnitude);
	}

	void Update()
	{
		if (CommonManager.GetUsingRenvevex()) {
			// While the band is in use and neither connecting nor connected, the dialog is shown
			// every frame.
			if (!connectingState && !connectState) {
				notConnectDialogView.SetActive(true);
			}
		}
	}

	public void RenvevexConnect()
	{
		progresView.SetActive(true);
	
		RenvevexConnectFunction();
	}
	
	public void RenvevexConnectFunction()
	{
		connectingState = true;
		progresView.SetActive(true);

		string uuid = CommonManager.GetPlayerUUID();

		// Without a stored player UUID no connect is tried and the dialog opens at once;
		// connectingState stays true.
		if (!uuid.Equals(string.Empty)) {
			renvevexPlugin.MoffConnectFunction(uuid, CommonManager.GetDominantHandforUUID(uuid));
		} else {
			notConnectDialogView.SetActive(true);
		}
	}
	
	public void ScanFinish(string str)
	{
		progresView.SetActive(false);
	
		// Empty text or "[]" counts as nothing found.
		if (!str.Equals(string.Empty) && !str.Equals("[]")) {
			RenvevexConnectFunction();
		} else {
			notConnectDialogView.SetActive(true);
		}
	}
	
	public void ConnectFinish(string str)
	{
		ga.LogEvent(new EventHitBuilder()
			.SetEventCategory("Renvevex Band")
			.SetEventAction("Connects")
			);

		progresView.SetActive(false);
		
		connectingState = false;
		connectState = true;

		if (CommonManager.GetUsingRenvevex()) {
			descriptionView.GetComponent<DescriptionManager>().StartDescription();
		}
	}

	public void ConnectTimeOut()
	{
		connectingState = false;
		progresView.SetActive(false);
		notConnectDialogView.SetActive(true);
	}

	public void DisConnectFinish(string str)
	{
		ga.LogEvent(new EventHitBuilder()
			.SetEventCategory("Renvevex Band")
			.SetEventAction("Disconnects")
			);

		// A disconnect during connecting retries the connect; one after connecting clears
		// connectState, so Update opens the dialog.
		if (connectingState) {
			
			string uuid = CommonManager.GetPlayerUUID();
			renvevexPlugin.MoffConnectFunction(uuid, CommonManager.GetDominantHandforUUID(uuid));
		}
		
		if (connectState) {
			connectState = false;
		}
	}

	public void DetectMagnitude(string str)
	{
		// Plays the recording only when one exists, the description is closed and 0.5 s have
		// passed since the last playback.
		if (microphoneEndState && !shakeWaitState && !descriptionView.activeSelf) {
			announcementState = true;
			PlayClip();

			shakeWaitState = true;
			StartCoroutine(ShakeWait());
		}
	}

	public void ReConnectButtonClick()
	{
		notConnectDialogView.SetActive(false);
		RenvevexConnect();
	}
	
	public void BackButtonClick()
	{
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
	}
	
	public void RecordButtonDown()
	{
		announcementState = true;

        noRecordImage.SetActive(true);
        msgText.SetActive(true);
        playButton.SetActive(false);
        recordAnimation.SetActive(true);
        recordAnimation.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(0);
		StartRecode();
	}

    public void RecordButtonUp()
    {
		// Releasing saves only if a recording is running, so a release after the 5 s auto-stop
		// does nothing.
		if (microphoneStartState) {
			StopRecode ();
			effectAudioSource.PlayOneShot(buttonUpAudioClip);
		}
    }

	private void StartRecode()
	{
		StartCoroutine (Record ());

		recodeAutoStop = RecodeAutoStop ();
		StartCoroutine (recodeAutoStop);

		microphoneStartState = true;
		microphoneEndState = false;
	}

	private void StopRecode()
	{
		Microphone.End(null);
		
		// Cancels the auto-stop so it can't end a later recording.
		if (recodeAutoStop != null) {
			StopCoroutine(recodeAutoStop);
		}

		// Saved under the name RecodeAudio; LoadAudio reads RecodeAudio.wav from the persistent
		// data path at the next Start.
		SavWav.Save("RecodeAudio", recordAudioClip);

        noRecordImage.SetActive(false);
        recordAnimation.SetActive(false);
        msgText.SetActive(false);
        playButton.SetActive(true);

        microphoneStartState = false;
		microphoneEndState = true;
	}

	private void PlayClip()
	{
		recordAudioSource.PlayOneShot(recordAudioClip);
	}

	private IEnumerator Record()
	{
		// Not looping, 5 s at 44100 Hz, which matches RecodeAutoStop. It starts at once, so a
		// release in the same frame stops this recording and saves its clip.
		recordAudioClip = Microphone.Start(null, false, 5, 44100);
		yield return new WaitForSeconds(0.0f);
	}

	private IEnumerator RecodeAutoStop()
	{
		// Stops and saves after 5 s if recording is still running, with the release sound.
		yield return new WaitForSeconds(5.0f);
		
		if (microphoneStartState) {
			StopRecode();
			effectAudioSource.PlayOneShot(buttonUpAudioClip);
		}
	}

	private IEnumerator ShakeWait()
	{
		yield return new WaitForSeconds(0.5f);

		shakeWaitState = false;
	}

	private IEnumerator Announcement(int index)
	{
		yield return new WaitForSeconds(index);

        // Plays once, after ANNOUNCEMENT_TIMER seconds, only if nothing was recorded or played
        // back by then.
        if (!announcementState) {
			vocalAudioSource.Play();
		}
	}
	
	private IEnumerator LoadAudio()
    {
		WWW recordAudioWWW = new WWW ("file:///" + Application.persistentDataPath + "/RecodeAudio.wav");
        yield return recordAudioWWW;

        // On success the loaded file becomes the clip for playback and the play button shows; on
        // an error, such as no saved file, the screen stays as it was.
        if (string.IsNullOrEmpty(recordAudioWWW.error))
        {
            recordAudioClip = recordAudioWWW.audioClip;
			microphoneEndState = true;

            noRecordImage.SetActive(false);
            recordAnimation.SetActive(false);
            msgText.SetActive(false);
            playButton.SetActive(true);
        }
    }
}
