/*
 * Handles the screen asking whether the player has a band. If saved player data exists, Start
 * moves straight to Home. Choosing to use the band records that choice, then opens Home or
 * Registration depending on the saved data.
 */
using UnityEngine;
using System.Collections.Generic;

public class HaveAMoffManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		List<PlayerData> playerDataList = FileController.Load ("PlayerData");
		
		if(playerDataList != null && playerDataList.Count > 0)
		{
			SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Home", 0.5f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void BackButtonClick()
	{
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Start", 0.5f);
	}
	
	public void AboutMoffButtonClick()
	{
		CommonManager.SetPreviousSceneName ("HaveARenvevexBand");
		
		SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("AboutRenvevex", 0.5f);
	}
	
	public void UsingMoffButtonClick()
	{
		// Recorded before the data check, so it is set on both paths.
		CommonManager.SetUsingRenvevex (true);
		
		List<PlayerData> playerDataList = FileController.Load ("PlayerData");
		
		if(playerDataList != null && playerDataList.Count > 0)
		{
			SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Home", 0.5f);
		}
		else
		{
			SingletonMonoBehaviour<FadeManager> .Instance.LoadLevel ("Registration", 0.5f);
		}
	}
}
