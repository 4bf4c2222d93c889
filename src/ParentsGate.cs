/*
 * Adult check shown before actions such as opening a link. Push moves the gate on screen,
 * deactivates the event system object, and shuffles three distinct shape tokens plus a random
 * target shape and corner; the player must drag the target shape to that corner. Touch messages
 * from TouchInputHandler drive a two-step lock: a token's touch down calls SetActiveToken, drags
 * move that token, and touch up either succeeds, pulling the gate and running the success action,
 * or resets the tokens and reshuffles. Pull hides the gate again, and pressing Space while it is
 * pushed also pulls it.
 */
using UnityEngine;

public class ParentsGate : MonoBehaviour {
	public enum State {
		Pulled,
		Pushed
	}
	/// <summary>
	/// Static so Button and RenvevexURLButton can check it without holding a reference; Awake puts
	/// it back to Pulled on each scene load.
	/// </summary>
	public static State state = State.Pulled;
	
	public enum Direction {
		TopLeft, TopRight,
		BottomLeft, BottomRight
	}
	public enum LockState {
		WaitingForTouchDown,
		Moving
	}
	public enum SuccessAction {
		None,
		OpenURL
	}

	public GoogleAnalyticsV3 ga;

	public GameObject displayParent;
	public ParentsGateToken leftToken, centerToken, rightToken;
	public GameObject lockObject;
	public TextMesh instructionText;
	public TextMesh languageText;
	
	/// <summary>
	/// When pulled, the gate root is parked 1000 units below rather than deactivated, so its
	/// components keep receiving calls.
	/// </summary>
	Vector3 pushedPosition = Vector3.zero;
	Vector3 pulledPosition = new Vector3(0, -1000, 0);
	/// <summary>
	/// Chosen by Shuffle as the corner the target must be dropped in.
	/// </summary>
	Direction direction;
	LockState lockState;
	/// <summary>
	/// Set on touch down by SetActiveToken; tells drags which token to move and tells touch up
	/// which shape was dropped.
	/// </summary>
	ParentsGateToken.TokenPosition activeTokenPosition;
	ParentsGateToken.TokenType activeTokenType;
	ParentsGateToken.TokenType targetTokenType;
	
	/// <summary>
	/// Set by the caller before Push, as RenvevexURLButton does, and acted on in Success.
	/// </summary>
	public SuccessAction successAction;
	public string url;
	
	/// <summary>
	/// Static, so the chosen language lasts across scene loads; Start labels the button with the
	/// other language.
	/// </summary>
	static bool useSpanish;

	/// <summary>
	/// Set inactive while the gate is pushed; Push and Pull are the only places that toggle it.
	/// </summary>
	public GameObject eventSystem;

	//===============================================================================
	// Use this for initialization
	//===============================================================================
	public void Awake() {
		// Resets the shared static state on each scene load, since a gate left Pushed would
		// otherwise block every Button in the new scene.
		state = State.Pulled;
		displayParent.transform.position = pulledPosition;
	}

	public void Start(){
		// Must run before the moves below, because SetPushedPosition copies each token's current
		// editor position as its on-screen spot.
		leftToken.SetPushedPosition();
		centerToken.SetPushedPosition();
		rightToken.SetPushedPosition();
		
		leftToken.transform.position = leftToken.pulledPosition;
		centerToken.transform.position = centerToken.pulledPosition;
		rightToken.transform.position = rightToken.pulledPosition;

		languageText.text = useSpanish ? "In English" : "En Español";
	}
	
	//===============================================================================
	// Update is called once per frame
	//===============================================================================
	void Update () {
		// スペースキーで親ゲート解除
		if (state == State.Pushed && Input.GetKeyDown(KeyCode.Space)) {
			Pull();
		}
	}

	//===============================================================================
	// 親ゲートのプッシュ（画面に親ゲートを表示）
	//===============================================================================
	public void Push(){
		// Ignored while already pushed, so a second call does not reshuffle a gate that is already
		// open.
		if(state == State.Pulled){
			eventSystem.SetActive(false);

			Shuffle();
			
			state = State.Pushed;
			lockState = LockState.WaitingForTouchDown;
			
			displayParent.transform.position = pushedPosition;
			leftToken.transform.position = leftToken.pushedPosition;
			centerToken.transform.position = centerToken.pushedPosition;
			rightToken.transform.position = rightToken.pushedPosition;
		}
	}
	
	//===============================================================================
	// 親ゲートシャッフル
	//===============================================================================
	void Shuffle() {
		// Integer Random.Range excludes the upper bound, so (0, 4) picks one of the four corners
		// and (0, 3) one of the three shapes.
		direction = (Direction)Random.Range(0, 4);
		targetTokenType = (ParentsGateToken.TokenType)Random.Range(0, 3);
		
		leftToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
		centerToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
		rightToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
		
		// Rerolls until the three tokens show three different shapes, so the target appears on
		// exactly one token. Example: left Square and center Square, center rerolled to Circle,
		// then right must end up Triangle.
		while (centerToken.tokenType == leftToken.tokenType) {
			centerToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
		}
		
		while (rightToken.tokenType == leftToken.tokenType || rightToken.tokenType == centerToken.tokenType) {
			rightToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
		}
		
		SetInstructionText();
	}

	void SetInstructionText(){
		// Defaults to top left, so Direction.TopLeft needs no branch of its own.
		string directionString = "top left";
		if (useSpanish) {
			directionString = "arriba a la izquierda";
		}

		if (direction == Direction.TopRight) {
			if (useSpanish) {
				directionString = "arriba a la derecha";
			}
			else {
				directionString = "top right";
			}
		} else if (direction == Direction.BottomLeft) {
			if (useSpanish) {
				directionString = "abajo a la izquierda";
			}
			else {
				directionString = "bottom left";
			}
		} else if (direction == Direction.BottomRight) {
			if (useSpanish) {
				directionString = "abajo a la derecha";
			}
			else {
				directionString = "bottom right";
			}
		}

		string targetStrings = string.Empty;
		if (targetTokenType == ParentsGateToken.TokenType.Circle) {
			if (useSpanish) {
				targetStrings = "el círculo";
			}
			else {
				targetStrings = "circle";
			}
		}
		
		else if (targetTokenType == ParentsGateToken.TokenType.Square) {
			if (useSpanish) {
				targetStrings = "el cuadrado";
			}
			else {
				targetStrings = "square";
			}
		}
		
		else if (targetTokenType == ParentsGateToken.TokenType.Triangle) {
			if (useSpanish) {
				targetStrings = "el triángulo";
			}
			else {
				targetStrings = "triangle";
			}
		}
		
		if (useSpanish) {
			instructionText.text = "Coloca la figura " + targetStrings + "\nen el lugar indicado: \n" + directionString;
		}
		else {
			instructionText.text = "Drag the " + targetStrings + " to the\n" + directionString + " corner\nof the screen";
		}
	}


	//===============================================================================
	// 親ゲート解除（画面から親ゲートを非表示）
	//===============================================================================
	public void Pull(){
		// Ignored when already pulled, so only a real close reactivates the event system.
		if(state == State.Pushed){
			state = State.Pulled;
			lockState = LockState.WaitingForTouchDown;
			
			displayParent.transform.position = pulledPosition;
			leftToken.transform.position = leftToken.pulledPosition;
			centerToken.transform.position = centerToken.pulledPosition;
			rightToken.transform.position = rightToken.pulledPosition;

			eventSystem.SetActive(true);
		}
	}
	
	//===============================================================================
	// 親ゲート解除成功
	//===============================================================================
	void Success(){
		// Pull runs first, so the gate is closed and Buttons respond again whatever the success
		// action is.
		Pull();
		
		// With SuccessAction.None the gate just closes.
		if(successAction == SuccessAction.OpenURL){
			// Google Analytics(イベント)
			ga.LogEvent(new EventHitBuilder().SetEventCategory("Link")
			            .SetEventAction("Open").SetEventLabel(url).SetEventValue(1));
			Application.OpenURL(url);
		}
	}
	
	//===============================================================================
	// 起動中の親ゲートの設定
	//===============================================================================
	public void SetActiveToken(ParentsGateToken.TokenPosition theTokenPosition,
	                           ParentsGateToken.TokenType theTokenType){
		// Only the first token touched while waiting is taken; later touches are ignored until
		// touch up puts the lock back to WaitingForTouchDown.
		if (state == State.Pushed && lockState == LockState.WaitingForTouchDown){
			activeTokenPosition = theTokenPosition;
			activeTokenType = theTokenType;
			lockState = LockState.Moving;
		}
	}
	
	void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo){
		if (lockState == LockState.Moving){
			// This message arrives only while the drag ray hits a collider on the gate's own
			// object; the world hit point, flattened to z 0, becomes the held token's position.
			Vector3 position = theTouchInfo.position;
			position.z = 0;
			
			if (activeTokenPosition == ParentsGateToken.TokenPosition.Left) {
				leftToken.gameObject.transform.position = position;
			}else if (activeTokenPosition == ParentsGateToken.TokenPosition.Center) {
				centerToken.gameObject.transform.position = position;
			}else if (activeTokenPosition == ParentsGateToken.TokenPosition.Right) {
				rightToken.gameObject.transform.position = position;
			}
		}
	}

	void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo){
		if (lockState != LockState.Moving)
			return;

		// The corner test uses the screen position of the release, not the token's world position,
		// and both the corner and the shape must match.
		if (PositionIsInCorrectCorner(theTouchInfo.screenPosition) && activeTokenType == targetTokenType) {
			Success();
		} else {
			// A wrong drop sends every token back and reshuffles, so a retry faces a new layout.
			leftToken.transform.position = leftToken.pushedPosition;
			centerToken.transform.position = centerToken.pushedPosition;
			rightToken.transform.position = rightToken.pushedPosition;
			
			Shuffle();
			
			lockState = LockState.WaitingForTouchDown;
		}
	}
	
	//===============================================================================
	// 親ゲートの解除正誤判定
	//===============================================================================
	bool PositionIsInCorrectCorner(Vector3 thePosition){
		// 親ゲートのタッチエリア生成
		int cornerSize = Screen.width / 8;
		// The corner is a square whose side is one eighth of the screen width, in screen pixels
		// with y counted up from the bottom; top holds the lower y bound and bottom the upper one.
		// Example: on a 1024 x 768 screen, TopRight gives x from 896 to 1024 and y from 640 to
		// 768.
		int top = 0;
		int bottom = 0;
		int left = 0;
		int right = 0;

		if (direction == Direction.TopLeft) {
			top = Screen.height - cornerSize;
			bottom = Screen.height;
			left = 0;
			right = cornerSize;
		} else if (direction == Direction.TopRight) {
			top = Screen.height - cornerSize;
			bottom = Screen.height;
			left = Screen.width - cornerSize;
			right = Screen.width;
		} else if (direction == Direction.BottomLeft) {
			top = 0;
			bottom = cornerSize;
			left = 0;
			right = cornerSize;
		} else if (direction == Direction.BottomRight) {
			top = 0;
			bottom = cornerSize;
			left = Screen.width - cornerSize;
			right = Screen.width;
		}

		// 指定されたタッチポイントが親ゲートのタッチエリア内に存在するかの確認
		if ((int)thePosition.x > left && (int)thePosition.x < right && (int)thePosition.y > top && (int)thePosition.y < bottom) {
			return true;
		}
		
		return false;
	}
	
	//===============================================================================
	// 親ゲート表示言語切り替え
	//===============================================================================
	public void ToggleLanguage(){
		// Rewrites the instruction at once; the shuffled corner and shape stay the same.
		if(useSpanish){
			useSpanish = false;
			languageText.text = "En Español";
		} else {
			useSpanish = true;
			languageText.text = "In English";
		}
		
		SetInstructionText();
	}
}
