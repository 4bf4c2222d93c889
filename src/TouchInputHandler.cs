/*
 * Turns mouse or first-finger input into touch-down, drag and touch-up messages. Each frame it
 * casts a ray from uiCamera through the screen point and sends TrampolineTouchDown,
 * TrampolineTouchDrag or TrampolineTouchUp with a TouchInfo to every object the ray hits, so
 * Button, ParentsGate and ParentsGateToken react without registering. A counter raised on each
 * touch down numbers the presses so receivers can match an up to its down.
 */
using UnityEngine;

public class TouchInputHandler : MonoBehaviour {
	public class TouchInfo{
		/// <summary>
		/// Same value for the down, every drag and the up of one press.
		/// </summary>
		public int touchNumber;
		/// <summary>
		/// World point where the ray hit the receiving object; screenPosition keeps the raw pixel
		/// point.
		/// </summary>
		public Vector3 position;
		public Vector3 screenPosition;
	}
	
	public enum InputMode{ Mouse, Touch }
	
	public Camera uiCamera;
	
	private InputMode inputMode;

	public int currentTouchNumber;
	
	//===============================================================================
	// Use this for initialization
	//===============================================================================
	void Awake() {
		// Always set to Touch here, so the mouse branch in Update runs only if this value is
		// changed.
		inputMode = InputMode.Touch;
	}
	
	//===============================================================================
	// Use this for initialization
	//===============================================================================
	void Start () {
		// Caps rendering at 60 frames per second, which also caps drag messages, since one is sent
		// per frame.
		Application.targetFrameRate = 60;
	}

	//===============================================================================
	// Update is called once per frame
	//===============================================================================
	void Update () {
		// マウス入力モード
		if (inputMode == InputMode.Mouse) {
			// GetMouseButton is also true on the frame the button goes down, so the down check
			// comes first and only TouchDown is sent on that frame.
			if (Input.GetMouseButtonDown(0)) {
				TouchDown(Input.mousePosition);
			} else if(Input.GetMouseButton(0)){
				TouchDrag(Input.mousePosition);
			} else if(Input.GetMouseButtonUp(0)){
				TouchUp(Input.mousePosition);
			}
		} else if (inputMode == InputMode.Touch) {
			// タッチ入力モード
			if (Input.touches.Length > 0) {
				// Only the first touch is tracked; other fingers are ignored.
				var theTouch = Input.touches[0];
				
				Vector3 touchPoint = new Vector3(theTouch.position.x, theTouch.position.y, 0);
				
				if (theTouch.phase == TouchPhase.Began) {
					TouchDown(touchPoint);
				}else if(theTouch.phase == TouchPhase.Moved || theTouch.phase == TouchPhase.Stationary){
					TouchDrag(touchPoint);
				}else if(theTouch.phase == TouchPhase.Ended || theTouch.phase == TouchPhase.Canceled){
					TouchUp(touchPoint);
				}
			} 
		}
	}


	private void TouchDown(Vector3 thePosition){
		// Raised only here, so every press gets a new number and its drags and up reuse it.
		currentTouchNumber++;
		
		Ray ray = uiCamera.ScreenPointToRay(thePosition);
		// RaycastAll returns every collider along the ray, not just the nearest, so overlapping
		// objects all get the message, in no guaranteed order.
		RaycastHit[] raycasts = Physics.RaycastAll(ray);
		
		foreach(var hitInfo in raycasts){
			TouchInfo touchInfo = new TouchInfo();
			
			touchInfo.touchNumber = currentTouchNumber;
			touchInfo.position = hitInfo.point;
			touchInfo.screenPosition = thePosition;
			// DontRequireReceiver lets the ray hit objects that have no handler without raising an
			// error.
			hitInfo.transform.SendMessage("TrampolineTouchDown", touchInfo, 
			                          SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void TouchDrag(Vector3 thePosition){
		Ray ray = uiCamera.ScreenPointToRay(thePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		foreach(var hitInfo in hits){
			TouchInfo touchInfo = new TouchInfo();
			
			touchInfo.touchNumber = currentTouchNumber;
			touchInfo.position = hitInfo.point;
			touchInfo.screenPosition = thePosition;
			
			hitInfo.transform.SendMessage("TrampolineTouchDrag", touchInfo, 
			                  SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void TouchUp(Vector3 thePosition){
		// The up goes to whatever is under the release point, which may differ from what the down
		// hit; receivers use the press number to tell these apart.
		Ray ray = uiCamera.ScreenPointToRay(thePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		foreach(var hitInfo in hits){
			TouchInfo touchInfo = new TouchInfo();

			touchInfo.touchNumber = currentTouchNumber;
			touchInfo.position = hitInfo.point;
			touchInfo.screenPosition = thePosition;
			
			hitInfo.transform.SendMessage("TrampolineTouchUp", touchInfo, 
			                  SendMessageOptions.DontRequireReceiver);
		}
	}
}
