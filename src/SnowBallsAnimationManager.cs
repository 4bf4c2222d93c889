/*
 * Adds snowball splash clones under this object at a random spot, size and angle, plays a random
 * hit clip, and tracks them so SnowBallsRemove can clear them together. Each add also vibrates the
 * device where supported and fires the view animator's shake trigger from inside
 * SettingRandomScale.
 */
using UnityEngine;
using System.Collections;

public class SnowBallsAnimationManager : MonoBehaviour {
	
	public GameObject[] snowBallsAnimations;
	public AudioSource effectAudioSource;
	
	public AudioClip[] snowBallsSplashAudioClips;
	
	public Animator viewAnimator;
	
	public ArrayList arrayList;
	
	private bool snowBallsAnimationState;
	
	
	// Use this for initialization
	void Start () {
		arrayList = new ArrayList ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void SnowBallsAdd(){
		float x,y;
		x = Random.Range (-400, 401);
		y = Random.Range (-135, 146);
		
		// Expects at least one prefab in snowBallsAnimations; the index is drawn from 0 to Length
		// - 1.
		GameObject clone = GameObject.Instantiate (snowBallsAnimations[Random.Range(0, snowBallsAnimations.Length)]) as GameObject;
		clone.transform.parent = this.transform;
		clone.transform.localScale = SettingRandomScale();
		clone.transform.localEulerAngles = SettingRandomRotation ();
		clone.transform.localPosition = new Vector3 (x, y, 0);
		
		arrayList.Add (clone);
		
		RandomEffectAudioPlay ();
	}


	public void SnowBallsRemove(){
		
		foreach (GameObject obj in arrayList) {
			Destroy(obj);
		}
		arrayList = new ArrayList();
	}
	
	private Vector3 SettingRandomScale(){
		Vector3 scale;
		scale = new Vector3 ();
		// Yields 1, 2 or 3, giving sizes 30, 60 or 90.
		int i = Random.Range (1, 4);
		switch (i) {
				case 1:
						scale = new Vector3 (30, 30, 30);
						break;
				case 2: 
						scale = new Vector3 (60, 60, 60);
						break;
				case 3: 
						scale = new Vector3 (90, 90, 90);
						break;
				default: 
						scale = new Vector3 (150, 150, 150);
						break;
				}
		
		if (SystemInfo.supportsVibration) {
						Handheld.Vibrate ();
				}
		viewAnimator.SetTrigger ("shakeTrigger");
		
		return scale;
	}
	
	private Vector3 SettingRandomRotation(){
		// Upper bound excluded, so angles run 0 to 360 about the z axis.
		int angle = Random.Range (0, 361);
		
		return new Vector3 (0, 0, angle);
	}
	
	
	private void RandomEffectAudioPlay(){
		int count = Random.Range (0, snowBallsSplashAudioClips.Length);
		
		effectAudioSource.PlayOneShot (snowBallsSplashAudioClips [count]);
	}
}
