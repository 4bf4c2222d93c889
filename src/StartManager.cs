/*
 * Handles the mode selection screen. Each choice is logged to Google Analytics, recorded in
 * CommonManager as touch or band play, and followed by a faded scene change.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartManager : MonoBehaviour
{

	public GoogleAnalyticsV3 ga;

    // Use this for initialization
    void Start()
    {
		ga.LogScreen("User – Mode Selection");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UsingTouchButtonClick()
    {
		ga.LogEvent( new EventHitBuilder()
             .SetEventCategory("Play type selection")
             .SetEventAction("Touch"));

        CommonManager.SetUsingRenvevex(false);
        FadeManager.Instance.LoadLevel("Home", 0.5f);
    }

    public void UsingRenvevexButtonClick()
    {
		ga.LogEvent( new EventHitBuilder()
             .SetEventCategory("Play type selection")
             .SetEventAction("Renvevex Band"));

        CommonManager.SetUsingRenvevex(true);

        // Saved players decide where band users go: a null or empty list sends them to
        // HaveARenvevexBand instead of Home.
        List<PlayerData> playerDataList = FileController.Load("PlayerData");
        if (playerDataList != null && playerDataList.Count > 0)
        {
            FadeManager.Instance.LoadLevel("Home", 0.5f);
        }
        else
        {
            FadeManager.Instance.LoadLevel("HaveARenvevexBand", 0.5f);
        }
    }

    public void AboutRenvevexButtonClick()
    {
        // Records "Start" as the previous scene before opening AboutRenvevex.
        CommonManager.SetPreviousSceneName("Start");
        FadeManager.Instance.LoadLevel("AboutRenvevex", 0.5f);
    }
}
