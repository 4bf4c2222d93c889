/*
 * Counts presses of the connect button and, on the second press, swaps the Renvevex image for the
 * warning image; presses after that change nothing.
 */
using UnityEngine;

public class ConnectDialogManager : MonoBehaviour {

	//==================================================================================================
	// 接続処理実行回数.
	//==================================================================================================
	private int connectCount;
	public GameObject renvevexImage;
	public GameObject renvevexImageWarning;

	//==================================================================================================
	// Override関数.
	//==================================================================================================
	void Start () {
		// Start runs once per instance, so hiding and re-enabling the dialog does not reset the
		// count.
		connectCount = 0;
	}

	void Update () {
	}

	//==================================================================================================
	// 接続するボタンクリック
	//==================================================================================================
	public void ConnectButtonClick(){
		connectCount++;

		// Equality rather than >= makes the swap happen once, on exactly the second click.
		if (connectCount == 2) {
			renvevexImage.SetActive (false);
			renvevexImageWarning.SetActive (true);
		}
	}
}
