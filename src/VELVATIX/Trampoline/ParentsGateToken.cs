/*
 * One draggable shape on the parents gate: it shows the material for its current shape, remembers
 * where it sits while the gate is shown and while it is hidden, and on touch down reports its slot
 * and shape to its ParentsGate.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class ParentsGateToken : MonoBehaviour
	{
		public enum TokenPosition
		{
			Left,
			Center,
			Right
		}

		public enum TokenType
		{
			Circle,
			Square,
			Triangle
		}
		
		public ParentsGate parentsGate;
		public TokenPosition tokenPosition;
		public TokenType tokenType;
		
		public Vector3 pushedPosition;
		public Vector3 pulledPosition;
		public GameObject displayObject;
		public Material circleMaterial;
		public Material squareMaterial;
		public Material triangleMaterial;

		private void Awake()
		{
			// The same off-screen point that the gate uses for its own hidden position.
			pulledPosition = new Vector3(0, -1000, 0);
		}

		public void SetPushedPosition()
		{
			pushedPosition = transform.position;
		}

		public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo)
		{
			// The gate ignores this unless it is showing and no token is already locked.
			parentsGate.SetActiveToken(tokenPosition, tokenType);
		}

		public void SetTokenType(TokenType theType)
		{
			tokenType = theType;

			if(tokenType == TokenType.Circle)
			{
				displayObject.GetComponent<Renderer>().material = circleMaterial;
			}
			else if(tokenType == TokenType.Square)
			{
				displayObject.GetComponent<Renderer>().material = squareMaterial;
			}
			else if(tokenType == TokenType.Triangle)
			{
				displayObject.GetComponent<Renderer>().material = triangleMaterial;
			}
		}
	}
}
