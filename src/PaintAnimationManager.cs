/*
 * Spawns a randomly chosen splash prefab as a child at a random local position, scale and spin
 * angle, plays a random splash clip, and keeps each clone in arrayList so PaintRemove can destroy
 * them all at once. Every spawn also vibrates the device where supported and fires the view
 * animator's shake trigger, because SettingRandomScale does both before returning.
 */
using UnityEngine;
using System.Collections;

public class PaintAnimationManager : MonoBehaviour {

	public GameObject[] paintAnimations; 
	public AudioSource effectAudioSource;

	public AudioClip[] paintSplashAudioClips;

	public Animator viewAnimator;

	public ArrayList arrayList;

	private bool paintAnimationState;


	// Use this for initialization
	void Start () {
		arrayList = new ArrayList ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void PaintAdd(){
		float x,y;
		// Integer Range excludes its upper bound, so x falls in -400..400 and y in -135..145.
		x = Random.Range (-400, 401);
		y = Random.Range (-135, 146);

		GameObject clone = GameObject.Instantiate (paintAnimations[Random.Range(0, paintAnimations.Length)]) as GameObject;
		clone.transform.parent = this.transform;
		clone.transform.localScale = SettingRandomScale();
		clone.transform.localEulerAngles = SettingRandomRotation ();
		clone.transform.localPosition = new Vector3 (x, y, 0);

		arrayList.Add (clone);
		
		RandomEffectAudioPlay ();
	}

	
	/// <summary>
	/// Destroys each tracked clone, then starts a new empty list.
	/// </summary>
	public void PaintRemove(){

		foreach (GameObject obj in arrayList) {
			Destroy(obj);
		}
		arrayList = new ArrayList();
	}

	private Vector3 SettingRandomScale(){
		Vector3 scale;
		scale = new Vector3 ();
		// Yields 1, 2 or 3, mapped to sizes 110, 150 and 190.
		int i = Random.Range (1, 4);
		switch (i) {
				case 1:
						scale = new Vector3 (110, 110, 110);
						break;
				case 2: 
						scale = new Vector3 (150, 150, 150);
						break;
				case 3: 
						scale = new Vector3 (190, 190, 190);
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
		int angle = Random.Range (0, 361);
		
		return new Vector3 (0, 0, angle);
	}


	private void RandomEffectAudioPlay(){
		int count = Random.Range (0, paintSplashAudioClips.Length);

		effectAudioSource.PlayOneShot (paintSplashAudioClips [count]);
	}

}
