/*
 * Rocks a UI element while animationState is set by adding index × 0.01 to the local rotation
 * quaternion's z each frame.
 */
using UnityEngine;

public class ShakeAnimation : MonoBehaviour
{

	private RectTransform rectTransform;
	private int index;
	public bool animationState;
	// Use this for initialization
	private void Start()
	{
		index = 1;
		rectTransform = this.GetComponent <RectTransform>();
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (animationState) {
			rectTransform.localRotation = new Quaternion (rectTransform.localRotation.x, rectTransform.localRotation.y,
			rectTransform.localRotation.z + index * 0.01f, rectTransform.localRotation.w);
		
			// index turns to -1 once z passes 0.1 and back to 1 once z falls below -0.1, so z
			// swings just past ±0.1.
			if (index == 1) {
				if (rectTransform.localRotation.z > 0.1f) {
					index = -1;
				}
			}
			if (index == -1) {
				if (rectTransform.localRotation.z < -0.1f) {
					index = 1;
				}
			}
		}
	}
}
