/*
 * Runs the swing tutorial. Once the stage starts and the demo view is closed or skipped, every
 * piñata clip is hidden, a static piñata image and a voice prompt appear, and the player swings by
 * tapping (without the band) or by turning the band fast. Five counted swings walk through fixed
 * clips: two left, two right, then the break clip with a praise message. Two seconds after the
 * break, the tutorial marks itself seen, completes the stage and hands over to the select stage.
 * While a shown clip is playing, input is blocked and swings only play the miss sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PinataTutorial : PinataBaseStage
{
    public GoogleAnalyticsV3 ga;

    public AudioSource bgm;

    public AudioSource swingToBreadkPinata;

    public AudioSource swingYourArmToBreakPinata;

    public AudioSource swingMissed;

    public AudioSource swingHit;

    public AudioSource swingAudio;

    public GameObject demoView;

    public GameObject pinata_left;

    public GameObject pinata_right;

    public GameObject pinata_break;

    public GameObject pinataSwingHitImage;

    public GameObject pinataSwingMissImage;

    public GameObject pinata_image;

    public Text directionText;

    public GameObject view;

    int index;

    int tempIndex;

    bool startState;

    /// <summary>
    /// StageAction handles only TUTORIAL_1, which start-up and reset both set.
    /// </summary>
    PINATA_STAGE stage;

    PINATA_PLAY_STATUS playStatus;

    /// <summary>
    /// Recomputed each frame in Process from the clip that is showing and playing.
    /// </summary>
    bool isDisableInput;

    int swingCounter;

    Vector3 tapPosition;

    void Start()
    {
        Initialize();

        playStatus = PINATA_PLAY_STATUS.MISS;
        swingCounter = 0;

        // Logs an analytics event marking that the tutorial began.
        ga.LogEvent(new EventHitBuilder()
            .SetEventCategory("Game")
            .SetEventAction("Pinata")
            .SetEventLabel("Tutorial Begun")
            .SetEventValue(1));
    }

    void Update()
    {
        base.Process();

        switch (Status) {
            case PinataStoryManager.StageStatus.ProcesStart:
            // Without the band, ProcessStart hides the demo view, so start-up follows on the next
            // frame.
            if (!demoView.activeSelf) {
                StartUp();
            }
            break;
        case PinataStoryManager.StageStatus.Processing:
            Process();
            break;
        default:
            break;
        }
    }

    public override void Reset()
    {
        ViewReset();
    }

    public override PinataBaseStage ProcessStart(PinataStoryManager.StoryStage currentStage)
    {
        var current = StoryManager.Stages[currentStage];

        // The tutorial stage's entry is reset before the check, which clears its clips, counter
        // and stage.
        switch (currentStage) {
        case PinataStoryManager.StoryStage.Tutorial:
            current.Reset();
            break;
        default:
            break;
        }

        // Taken over only when Completed: the entry goes back to Idling, this stage becomes
        // ProcesStart and is returned, and otherwise null.
        if (current.Status == PinataStoryManager.StageStatus.Completed) {
            current.Status = PinataStoryManager.StageStatus.Idling;
            Status = PinataStoryManager.StageStatus.ProcesStart;

            // With the band, the demo plays first if its view is open; without the band the demo
            // is skipped.
            if (CommonManager.GetUsingRenvevex()) {
                if (demoView.activeSelf) {
                    demoView.GetComponent<DemoView>().StartDemo();
                }
            } else {
    			demoView.SetActive(false);
            }

            return this;
        }
        return null;
    }

    protected override void StartUp()
    {
        Status = PinataStoryManager.StageStatus.Processing;

        // Each active clip is stopped and hidden, so only the static image shows until the first
        // swing.
        if (pinata_break.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_break.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_break.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }
        if (pinata_left.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_left.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_left.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }
        if (pinata_right.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_right.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_right.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }

        pinata_image.gameObject.SetActive(true);

        stage = PINATA_STAGE.TUTORIAL_1;
        startPinata();
        isDisableInput = false;
        // The swing sound follows the voice prompt after 0.5 s.
        StartCoroutine(DelayMethod(0.5f, () => {
            swingAudio.Play();
        }));
    }

    protected override void Process()
    {
        // Only the clip that is showing sets isDisableInput, so input is blocked while it plays.
        ControlStateOfInput(pinata_break);
        ControlStateOfInput(pinata_left);
        ControlStateOfInput(pinata_right);

        if (!CommonManager.GetUsingRenvevex()) {
            DetectingTap();
        }

        // A swing needs angular velocity above 0.4 on x or y and more than 4 frames since the last
        // one: with tempIndex 10, the next swing can come at index 15 at the earliest, so one fast
        // turn spread over several frames counts once.
        float shake_power = 0.4f;
        int shake_index = 4;

        // This check runs with or without the band, unlike tap detection.
        if (Mathf.Abs(StoryManager.pinataManager.angularVelocity.x) > shake_power ||
            Mathf.Abs(StoryManager.pinataManager.angularVelocity.y) > shake_power) {
            if (index > tempIndex + shake_index) {
                tempIndex = index;
                DetectSwing();
            }
        }

        // Counts frames spent in Processing; the shake spacing is measured in it.
        index++;
    }

    public void OkButtonClick()
    {
        // Records that the tutorial has been seen, then animates the view and completes this stage
        // so the story switches to Select.
        CommonManager.SetPinataTutorialFirstViewState();

        StoryManager.viewAnimator.SetInteger("viewState", 1);
        StoryManager.viewAnimator.SetTrigger("trigger");

        Status = PinataStoryManager.StageStatus.Completed;
        StoryManager.Stage = PinataStoryManager.StoryStage.Select;
    }

    public void BackButtonClick()
    {
        // Leaves for the Home scene with a 0.5 s fade.
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Home", 0.5f);
    }

    private void DetectSwing()
    {
        if (!isDisableInput) {
            StageAction();
        } else {
            swingMissed.Play();
        }
    }

    private void DetectingTap()
    {

        // The branch is fixed for the frame; each touch that began now counts either as a swing or
        // as a miss.
        if (!isDisableInput) {
            if (Input.touchCount > 0) {

                foreach (Touch t in Input.touches) {
                    switch (t.phase) {
                        case TouchPhase.Began:
                        StageAction();
                        break;
                    case TouchPhase.Ended:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    }
                }
            }
        } else {
            if(Input.touchCount > 0) {
                foreach (Touch t in Input.touches) {
                    switch (t.phase) {
                        case TouchPhase.Began:
                        swingMissed.Play();
                        break;
                    case TouchPhase.Ended:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    }
                }
            }
        }
    }

    private void startPinata()
    {
        // startState is set here and cleared by reset.
        startState = true;
        swingYourArmToBreakPinata.Play();
    }

    private void StageAction()
    {
        switch (stage) {
            case PINATA_STAGE.TUTORIAL_1:

            // The static piñata image goes away once the first swing lands.
            pinata_image.gameObject.SetActive(false);
            swingCounter++;

            Debug.Log("TUTORIAL1: swingCounter=" + swingCounter);
            // Swings 1 and 2 play the left clip and clear the direction text, swings 3 and 4 play
            // the right clip, and swing 5 plays the break clip with the hit sound. Counts above 5
            // change nothing, since the inner check fails.
            if (swingCounter == 5) {
                SwitchActiveAnimation(pinata_break, pinata_left, pinata_right);
                swingHit.Play();
                directionText.text = "GREAT JOB!";

                // After 2 s the tutorial completes itself; swings in between only raise the
                // counter.
                StartCoroutine(DelayMethod(2.0f, () => {
                    playStatus = PINATA_PLAY_STATUS.BREAK;
                    OkButtonClick();
                }));
            } else {

                if (swingCounter >= 3 && swingCounter != 0) {
                    if (swingCounter <= 5) {
                        SwitchActiveAnimation(pinata_right, pinata_left, pinata_break);
                        swingMissed.Play();
                    }
                } else {
                    SwitchActiveAnimation(pinata_left, pinata_break, pinata_right);
                    swingMissed.Play();
                    directionText.text = string.Empty;
                }
            }
            break;
        default:
            break;
        }
    }

    private void ViewReset()
    {
        startState = false;

        // Same teardown as StartUp, stopping and hiding each active clip, followed by clearing
        // stage, input block and counter.
        if (pinata_break.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_break.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_break.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }
        if (pinata_left.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_left.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_left.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }
        if (pinata_right.GetComponent<MovieClipBehaviour>().gameObject.activeSelf)
        {
            pinata_right.GetComponent<MovieClipBehaviour>().movieClip.stop();
            pinata_right.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        }

        stage = PINATA_STAGE.TUTORIAL_1;
        isDisableInput = false;
        swingCounter = 0;
    }

    private void ControlStateOfInput(GameObject obj)
    {
        // Each call can overwrite the flag, so among active clips the later call wins, in the
        // order break, left, right.
        if (obj.GetComponent<MovieClipBehaviour>().gameObject != null)
        {
            if (obj.GetComponent<MovieClipBehaviour>().gameObject.activeSelf == true)
            {
                if (obj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying == true)
                {
                    isDisableInput = true;
                }
                else
                {
                    isDisableInput = false;
                }
            }
        }
    }

    private void SettingRePlay()
    {
    }

    private void SwitchActiveAnimation(GameObject true_obj, GameObject false_obj1, GameObject false_obj2)
    {
        // Shows the chosen clip and hides the other two, then rewinds it to frame 0 and starts it
        // if it isn't playing, so choosing the same clip again plays it from the start.
        true_obj.GetComponent<MovieClipBehaviour>().gameObject.SetActive(true);

        false_obj1.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);
        false_obj2.GetComponent<MovieClipBehaviour>().gameObject.SetActive(false);

        true_obj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(0);

        if (!true_obj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying) {
            true_obj.GetComponent<MovieClipBehaviour>().movieClip.play();
        }
    }

    private enum PINATA_ANIMATION
    {
        BREAK,
        LEFT,
        RIGHT
    }

    private PINATA_ANIMATION GetActionAnimation()
    {
        int ret = Random.Range(1, 10);

        if (ret <= 6 ) {
            return PINATA_ANIMATION.BREAK;
        } else if (6 < ret && ret <= 8) {
            return PINATA_ANIMATION.LEFT;
        } else if (8 < ret  && ret <= 10) {
            return PINATA_ANIMATION.RIGHT;
        } else {
            return PINATA_ANIMATION.BREAK;
        }
    }

    private enum PINATA_PLAY_STATUS
    {
        MISS,
        BREAK
    }

    private void DelayStart()
    {
        StartCoroutine(DelayMethod(1.0f, () => {
            startState = true;
        }));
    }

    /// <summary>
    /// Runs the action once after waitTime seconds of scaled game time.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);

        action();
    }

    private enum PINATA_STAGE
    {
        TUTORIAL_1,
        TUTORIAL_2,
        PLAY
    }
}
