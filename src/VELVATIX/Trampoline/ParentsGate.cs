/*
 * Shows an overlay that asks the user to drag one of three shape tokens to a named screen corner
 * before the success action, such as opening a URL, is carried out. Push shows the overlay and
 * randomizes the target shape, the corner and the tokens' shapes; touching a token locks it as the
 * active one, dragging moves it, and releasing the touch checks both the corner and the shape. A
 * wrong answer resets the tokens and reshuffles, while a right one logs success and hides the
 * overlay through Pull. Hiding moves the display and the tokens to a point far below the view
 * rather than disabling them.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class ParentsGate : MonoBehaviour
	{
		public enum SuccessAction
		{
			None,
			OpenURL
		}

		public enum Direction
		{
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight
		}

		public enum State
		{
			Pulled,
			Pushed
		}

		public enum LockState
		{
			WaitingForTouchDown,
			Moving
		}

		/// <summary>
		/// Static, so it is shared by every gate instance; Awake resets it to Pulled each time an
		/// instance loads.
		/// </summary>
		public static State state = State.Pulled;

		public GameObject displayParent;

		private Vector3 pushedPosition = Vector3.zero;
		private Vector3 pulledPosition = new Vector3(0, -1000, 0);

		public ParentsGateToken leftToken;
		public ParentsGateToken centerToken;
		public ParentsGateToken rightToken;

		public GameObject lockObject;

		public TextMesh instructionText;
		public TextMesh languageText;

		public SuccessAction successAction;
		public string url;

		private Direction direction;
		private LockState lockState;

		private ParentsGateToken.TokenPosition activeTokenPosition;
		private ParentsGateToken.TokenType activeTokenType;
		private ParentsGateToken.TokenType targetTokenType;
		/// <summary>
		/// Also static, so the chosen language carries over between gate instances.
		/// </summary>
		private static bool useSpanish; //Starts in English

		public void Awake()
		{
			state = State.Pulled;
			displayParent.transform.position = pulledPosition;
		}

		public void Start()
		{
			// Narrow screens scale the gate up to 1.5 and very wide ones down to 0.9; ratios from
			// 1.0 to 1.6 keep the authored scale.
			if(UICamera.aspectRatioRaw < 1.0f)
			{
				transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

			}
			else if(UICamera.aspectRatioRaw > 1.6f)
			{
				transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
			}
			// The tokens' authored positions must be recorded as their pushed positions before the
			// lines below move them to the pulled position; reversing the order would store the
			// off-screen point.
			leftToken.SetPushedPosition();
			centerToken.SetPushedPosition();
			rightToken.SetPushedPosition();

			leftToken.transform.position = leftToken.pulledPosition;
			centerToken.transform.position = centerToken.pulledPosition;
			rightToken.transform.position = rightToken.pulledPosition;

			languageText.text = useSpanish ? "In English" : "En Español";
		}

		private void Update()
		{
			// The space key hides the gate while it is showing.
			if(state == State.Pushed && Input.GetKeyDown(KeyCode.Space))
			{
				Pull();
			}
		}

		public void Push()
		{
			if(state == State.Pulled)
			{
				Analytics.LogParentGatePushed();
				Shuffle();
				state = State.Pushed;
				lockState = LockState.WaitingForTouchDown;
				displayParent.transform.position = pushedPosition;
				leftToken.transform.position = leftToken.pushedPosition;
				centerToken.transform.position = centerToken.pushedPosition;
				rightToken.transform.position = rightToken.pushedPosition;
			}
		}

		private void Shuffle()
		{
			// Random.Range with integers excludes its upper bound, so directions come from 0 to 3
			// and shapes from 0 to 2.
			direction = (Direction)Random.Range(0, 4);
			targetTokenType = (ParentsGateToken.TokenType)Random.Range(0, 3);
			leftToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
			centerToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
			rightToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));

			//Make sure tokens are different than eachother
			while(centerToken.tokenType == leftToken.tokenType)
			{
				// With three shapes and three tokens, these rerolls leave each shape on exactly
				// one token, so the target shape is always present.
				centerToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
			}
			while(rightToken.tokenType == leftToken.tokenType 
			   || rightToken.tokenType == centerToken.tokenType)
			{
				rightToken.SetTokenType((ParentsGateToken.TokenType)Random.Range(0, 3));
			}

			SetInstructionText();
		}

		private void SetInstructionText()
		{
			// Top left is the default value, so Direction.TopLeft needs no branch of its own
			// below.
			string corner = "top left";
			if(useSpanish)
			{
				corner = "arriba a la izquierda";
			}
			if(direction == Direction.TopRight)
			{
				if(useSpanish)
				{
					corner = "arriba a la derecha";
				}
				else
				{
					corner = "top right";
				}
			}
			else if(direction == Direction.BottomLeft)
			{
				if(useSpanish)
				{
					corner = "abajo a la izquierda";
				}
				else
				{
					corner = "bottom left";
				}
			}
			else if(direction == Direction.BottomRight)
			{
				if(useSpanish)
				{
					corner = "abajo a la derecha";
				}
				else
				{
					corner = "bottom right";
				}
			}
			
			string shape = string.Empty;
			if(targetTokenType == ParentsGateToken.TokenType.Circle)
			{
				if(useSpanish)
				{
					shape = "el círculo";
				}
				else
				{
					shape = "circle";
				}
			}
			else if(targetTokenType == ParentsGateToken.TokenType.Square)
			{
				if(useSpanish)
				{
					shape = "el cuadrado";
				}
				else
				{
					shape = "square";
				}
			}
			else if(targetTokenType == ParentsGateToken.TokenType.Triangle)
			{
				if(useSpanish)
				{
					shape = "el triángulo";
				}
				else
				{
					shape = "triangle";
				}
			}

			if(useSpanish)
			{
				instructionText.text = "Coloca la figura " + shape + "\nen el lugar indicado: \n" + corner;
			}
			else
			{
				instructionText.text = "Drag the " + shape + " to the\n" + corner + " corner\nof the screen";
			}
		}

		public void Pull()
		{
			if(state == State.Pushed)
			{
				state = State.Pulled;
				lockState = LockState.WaitingForTouchDown;
				displayParent.transform.position = pulledPosition;
				leftToken.transform.position = leftToken.pulledPosition;
				centerToken.transform.position = centerToken.pulledPosition;
				rightToken.transform.position = rightToken.pulledPosition;
				Analytics.LogParentGatePulled();
			}
		}

		private void Success()
		{
			Analytics.LogParentGateSuccess();
			Pull();
			if(successAction == SuccessAction.OpenURL)
			{
				Application.OpenURL(url);
			}
		}

		public void SetActiveToken(ParentsGateToken.TokenPosition theTokenPosition, ParentsGateToken.TokenType theTokenType)
		{
			// Only the first token touched while waiting is taken; further touches are ignored
			// until touch up or Pull releases the lock.
			if(state == State.Pushed && lockState == LockState.WaitingForTouchDown)
			{
				activeTokenPosition = theTokenPosition;
				activeTokenType = theTokenType;
				lockState = LockState.Moving;
			}
		}

		private void TrampolineTouchDrag(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if(lockState == LockState.Moving)
			{
				Vector3 worldPos = theTouchInfo.position;
				// Setting z to 0 keeps the dragged token in the gate's plane.
				worldPos.z = 0;
				if(activeTokenPosition == ParentsGateToken.TokenPosition.Left)
				{
					leftToken.gameObject.transform.position = worldPos;
				}
				else if(activeTokenPosition == ParentsGateToken.TokenPosition.Center)
				{
					centerToken.gameObject.transform.position = worldPos;
				}
				else if(activeTokenPosition == ParentsGateToken.TokenPosition.Right)
				{
					rightToken.gameObject.transform.position = worldPos;
				}
			}
		}

		private void TrampolineTouchUp(TouchInputHandler.TouchInfo theTouchInfo)
		{
			if(lockState == LockState.Moving)
			{
				// The corner is tested against the touch's screen-pixel position, while dragging
				// used its world position.
				if(PositionIsInCorrectCorner(theTouchInfo.screenPosition) 
				   && activeTokenType == targetTokenType)
				{
					Success();
				}
				else
				{
					Analytics.LogParentGateFailure();
					// A failed attempt snaps all tokens back, picks a new target and corner, and
					// unlocks for the next touch.
					leftToken.transform.position = leftToken.pushedPosition;
					centerToken.transform.position = centerToken.pushedPosition;
					rightToken.transform.position = rightToken.pushedPosition;
					Shuffle();
					lockState = LockState.WaitingForTouchDown;
				}
			}
		}

		private bool PositionIsInCorrectCorner(Vector3 thePosition)
		{
			// The corner zone is a square whose side is an eighth of the screen width, with its
			// bounds excluded. On a 1024 by 768 screen the threshold is 128, so TopLeft accepts x
			// from 1 to 127 and y from 641 to 767, since pixel y grows upward.
			int threshold = Screen.width / 8;
			int xMin = 0;
			int yMin = 0;
			int xMax = 0;
			int yMax = 0;

			if(direction == Direction.TopLeft)
			{
				xMin = 0;
				xMax = threshold;
				yMin = Screen.height - threshold;
				yMax = Screen.height;
			}
			else if(direction == Direction.TopRight)
			{
				xMin = Screen.width - threshold;
				xMax = Screen.width;
				yMin = Screen.height - threshold;
				yMax = Screen.height;
			}
			else if(direction == Direction.BottomLeft)
			{
				xMin = 0;
				xMax = threshold;
				yMin = 0;
				yMax = threshold;
			}
			else if(direction == Direction.BottomRight)
			{
				xMin = Screen.width - threshold;
				xMax = Screen.width;
				yMin = 0;
				yMax = threshold;
			}

			if((int)thePosition.x > xMin && (int)thePosition.x < xMax
				&& (int)thePosition.y > yMin && (int)thePosition.y < yMax)
			{
				return true;
			}
			return false;
		}

		public void ToggleLanguage()
		{
			if(useSpanish)
			{
				useSpanish = false;
				languageText.text = "En Español";
			}
			else
			{
				useSpanish = true;
				languageText.text = "In English";
			}

			// Rebuilds the instruction for the current target and corner in the new language
			// without reshuffling.
			SetInstructionText();
		}
	}
}
