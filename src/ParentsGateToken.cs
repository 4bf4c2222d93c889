/*
 * One draggable shape on the gate. It reports itself to its ParentsGate on touch down, stores the
 * on-screen and parked positions the gate moves it between, and shows its shape by swapping the
 * display object's material.
 */
using UnityEngine;

public class ParentsGateToken : MonoBehaviour {
	public ParentsGate parentsGate;
    public enum TokenPosition {Left, Center, Right}
	public enum TokenType {Circle, Square, Triangle}
	
	public TokenPosition tokenPosition;
	public TokenType tokenType;
	
	public Vector3 pushedPosition, pulledPosition;
	
	public GameObject displayObject;
	public Material circleMaterial, squareMaterial, triangleMaterial;

	//===============================================================================
	// Use this for initialization
	//===============================================================================
	void Awake () {
		// Same parked spot as the gate root; setting it in Awake makes it ready before the gate's
		// Start moves the token there.
		pulledPosition = new Vector3(0, -1000, 0);		
	}
	
	public void SetPushedPosition(){
		// Captures wherever the token sits at the moment of the call; ParentsGate.Start calls it
		// before moving the token away.
		pushedPosition = transform.position;
	}

	//===============================================================================
	// タッチダウン時のトークンの設定
	//===============================================================================
	public void TrampolineTouchDown(TouchInputHandler.TouchInfo theTouchInfo){
		// Passes its own slot and current shape; the gate ignores this unless it is pushed and no
		// token is already held.
		parentsGate.SetActiveToken(tokenPosition, tokenType);
	}
	
	//===============================================================================
	// トークンタイプ((マテリアル)の切り替え
	//===============================================================================
	public void SetTokenType(TokenType theType){
		// The field is set before the material so that Shuffle's duplicate checks read the new
		// type.
		tokenType = theType;
		
		if(tokenType == TokenType.Circle)
			displayObject.GetComponent<Renderer>().material = circleMaterial;
		
		else if(tokenType == TokenType.Square)
			displayObject.GetComponent<Renderer>().material = squareMaterial;
		
		else if(tokenType == TokenType.Triangle)
			displayObject.GetComponent<Renderer>().material = triangleMaterial;
	}
}
