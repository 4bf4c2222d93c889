using UnityEngine;

/// <summary>
/// Spins this object every frame at a fixed step, not scaled by frame time, so the spin speed
/// follows the frame rate.
/// </summary>
public class Progres : MonoBehaviour
{

	// Use this for initialization
	private void Start ()
	{ 
	
	}
	
	// Update is called once per frame
	private void Update()
	{
		// 10 * -0.5 gives -5 degrees about z per frame, which is clockwise in screen space.
		this.transform.Rotate(0, 0, 10 * -0.5f);
	}
}
