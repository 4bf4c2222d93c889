/*
 * Static helpers shared across scenes: session flags and the previous scene name kept in static
 * fields, the saved player list stored through FileController under the key "PlayerData", a
 * PlayerPrefs tutorial flag, the version string, and screen-space touch rectangle tests. Each
 * player method loads the whole list, changes it in memory and saves the whole list back, so one
 * call sees another's changes only through PlayerPrefs. One player is marked by selectPlayer: the
 * first player signed up is selected, and deleting the selected player moves the selection to the
 * first remaining one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonManager : MonoBehaviour
{
	//==================================================================================================
	// クラス変数.
	//==================================================================================================
	private const String VER_TYPE = "Release";
	private const Single VER_NUMBER = 1.1f;
	private const Int32 VER_DATE_YEAR = 2015;
	private const Int32 VER_DATE_MONTH = 12;
	private const Int32 VER_DATE_DAY = 4;
	/// <summary>
	/// Only SetplayerUUID writes this; GetPlayerUUID does not read it and instead looks up the
	/// selected player in saved data.
	/// </summary>
	public static String playerUUID;
	/// <summary>
	/// Defaults to false; DescriptionManager reads it to pick the Renvevex or the touch narration.
	/// </summary>
	public static Boolean usingRenvevex = false;
	public static Boolean settingViewTransitionState = false;
	/// <summary>
	/// Read by the about screen's back button to decide which scene to return to.
	/// </summary>
	public static String previousSceneName;

	//==================================================================================================
	// Override関数.
	//==================================================================================================
	void Start() {
	}

	void Update() {
	}

	//==================================================================================================
	// MOFF使用判定取得
	//==================================================================================================	
	public static Boolean GetUsingRenvevex() {
		return usingRenvevex;
	}

	//==================================================================================================
	// MOFF使用判定設定
	//==================================================================================================
	public static void SetUsingRenvevex(Boolean state) {
		usingRenvevex = state;
	}
	
	//==================================================================================================
	// 設定view遷移状態取得
	//==================================================================================================	
	public static Boolean GetSettingViewTransitionState() {
		return settingViewTransitionState;
	}

	//==================================================================================================
	// 設定view遷移状態設定
	//==================================================================================================
	public static void SetSettingViewTransitionState(Boolean state) {
		settingViewTransitionState = state;
	}
	
	//==================================================================================================
	// プレイヤー固定ID取得
	//==================================================================================================
	public static String GetPlayerUUID() {

		// Returns the UUID of the first player flagged selectPlayer, or an empty string when
		// nothing is saved or no player is selected.
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		String uuidStr = String.Empty;

		if (playerDatumArray != null) {
			foreach(PlayerData playerData in playerDatumArray) {
				if (playerData.selectPlayer) {
					uuidStr = playerData.UUID;
					break;
				}
			}
		}

		return uuidStr;
	}

	//==================================================================================================
	// プレイヤー固定ID設定
	//==================================================================================================
	public static void SetplayerUUID(String uuid) {
		playerUUID = uuid;
	}
	
	//==================================================================================================
	// プレイヤーデータの新規登録
	//==================================================================================================
	public static void SignUpPlayerData(PlayerData playerData) {

		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		
		// A missing key makes Load return null, so the first sign-up starts a new list.
		if (playerDatumArray == null) {
			playerDatumArray = new List<PlayerData>();
		}
		
		// Only the very first player added becomes selected; later sign-ups leave the selection as
		// it is.
		if (playerDatumArray.Count == 0) {
			playerData.selectPlayer = true;
		}
		
		// No duplicate check is made here, so signing up the same UUID twice stores two entries.
		playerDatumArray.Add(playerData);

		FileController.Save("PlayerData", playerDatumArray);
	}

	//==================================================================================================
	// プレイヤーデータの選択変更
	//==================================================================================================
	public static void EditSelectPlayer(PlayerData playerData) {
		
		// Marks the entry with the matching UUID selected and every other entry unselected, so
		// exactly one is selected when the UUID exists and none when it does not.
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		
		foreach(PlayerData tmp in playerDatumArray) {
			//UUID比較
			if (playerData.UUID.Equals(tmp.UUID)) {
				tmp.selectPlayer = true;
			} else {
				tmp.selectPlayer = false;
			}
		}

		FileController.Save("PlayerData", playerDatumArray);
		
	}
	
	//==================================================================================================
	// プレイヤーデータの編集
	//==================================================================================================
	public static void EditPlayerData(PlayerData playerData) {
		
		// Edits by removing the stored entry with the same UUID and appending the given object, so
		// the edited player moves to the end of the list; an unknown UUID is simply appended.
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		
		foreach(PlayerData tmp in playerDatumArray) {
			//UUID比較
			if (playerData.UUID.Equals(tmp.UUID)) {
				playerDatumArray.Remove(tmp);
				// Leaving the foreach right after Remove matters: continuing to enumerate a List
				// after changing it throws.
				break;
			}
		}
		playerDatumArray.Add(playerData);

		FileController.Save("PlayerData", playerDatumArray);
		
	}
	
	//==================================================================================================
	// プレイヤーデータの削除
	//==================================================================================================
	public static void DeletePlayerData(PlayerData playerData) {
		
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		foreach(PlayerData tmp in playerDatumArray) {
			//UUID比較
			if (playerData.UUID.Equals(tmp.UUID)) {
				playerDatumArray.Remove(tmp);
				break;
			}
		}
		
		//選択状態に入っていないデータが削除された場合、一つ目に選択状態を入れる
		Boolean flag = false;
		// Example: players A (selected), B and C; deleting A leaves B and C unselected, so B
		// becomes selected. Deleting B instead leaves A selected and nothing changes. An emptied
		// list is saved as empty.
		if (playerDatumArray.Count > 0) {
			foreach(PlayerData tmp in playerDatumArray) {
				if (tmp.selectPlayer) {
					flag = true;
				}
			}
			if (!flag) {
				playerDatumArray [0].selectPlayer = true;
			}
		}

		FileController.Save("PlayerData", playerDatumArray);
		
	}
	
	//==================================================================================================
	// プレイヤー名よりプレイヤーデータの取得
	//==================================================================================================
	public static PlayerData GetPlayerDataforName(String name) {
		
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");

		// Nothing saved yet finds no player.
		if (playerDatumArray == null) {
			return null;
		}
		foreach(PlayerData tmp in playerDatumArray) {
			// The match is exact and case-sensitive, and the first match wins, so with duplicate
			// names the later players are never returned.
			if (name.Equals(tmp.playerName)) {
				return tmp;
			}
		}
		return null;
	}
	
	//==================================================================================================
	// プレイヤー固定IDの存在確認
	//==================================================================================================
	public static Boolean CheckPlayerDataforUUID(String uuid) {
		
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		
		// True when any saved player has exactly this UUID; false when nothing is saved.
		if (playerDatumArray == null) {
			return false;
		}
		foreach(PlayerData tmp in playerDatumArray) {
			if (uuid.Equals(tmp.UUID)) {
				return true;
			}
		}
		return false;
	}

	//==================================================================================================
	// プレイヤー固定ID（複数）より利き手を取得
	//==================================================================================================
	public static String GetDominantHandforUUID(String uuids) {
		
		// Takes a comma-separated UUID list and returns the hands in the same order, for example
		// "a,b" gives "R,L". UUIDs with no saved player are skipped, so the result can be shorter
		// than the input, and empty when nothing is saved.
		String[] uuidArray = uuids.Split(',');
		String dominantHandStr = String.Empty;
		
		List<PlayerData> playerDatumArray = FileController.Load("PlayerData");
		if (playerDatumArray == null) {
			return dominantHandStr;
		}


		// The outer loop keeps the input order; the inner loop stops at the first matching player,
		// so a UUID stored twice contributes one hand.
		for (Int32 i = 0; i < uuidArray.Length; i++) {
			foreach(PlayerData playerData in playerDatumArray) {
				if (uuidArray [i].Equals(playerData.UUID)) {
					// The first hand found is written with no leading comma, and each later one is
					// appended after a comma.
					if (dominantHandStr.Equals(String.Empty)) {
						dominantHandStr = playerData.dominantHand;
						break;
					} else {
						dominantHandStr = dominantHandStr + "," + playerData.dominantHand;
						break;
					}
				}
			}
		}

		return dominantHandStr;
	}

	//==================================================================================================
	// PinataTutorial最初のチュートリアル実施状態変更
	//==================================================================================================
	public static void SetPinataTutorialFirstViewState() {
		
		// Stored as 1; nothing here ever clears it.
		PlayerPrefs.SetInt("PinataTutorial", 1);
		
	}
	
	//==================================================================================================
	// PinataTutorial最初のチュートリアル実施状態取得
	//==================================================================================================
	public static Boolean GetPinataTutorialFirstViewState() {
		
		// GetInt returns 0 for a missing key, so this gives false until
		// SetPinataTutorialFirstViewState has run once.
		Int32 isFirstPinataTutorial = PlayerPrefs.GetInt("PinataTutorial");
		
		if (isFirstPinataTutorial == 1) {
			return true;
		} else {
			return false;
		}
	}

	//==================================================================================================
	// アプリバージョン取得
	//==================================================================================================
	public static string GetAppVer() {
		// Joins the five constants with hyphens in the order type, number, year, month, day; month
		// and day are not zero-padded, and the float number follows the current culture's
		// formatting.
		return String.Format("{0}-{1}-{2}-{3}-{4}", VER_TYPE, VER_NUMBER, VER_DATE_YEAR, VER_DATE_MONTH, VER_DATE_DAY);
	}

	//==================================================================================================
	// タッチ領域内にタッチされているかを判定　
	//==================================================================================================
	public static bool CheckInTouchRect(Rect touchRect){
		// Strict comparisons, so a point exactly on an edge counts as outside; the rect must be in
		// screen pixels with the origin at bottom-left, as GetTouchRect returns it.
		if( touchRect.x < Input.mousePosition.x && touchRect.x + touchRect.width > Input.mousePosition.x
		   && touchRect.y < Input.mousePosition.y && touchRect.y + touchRect.height > Input.mousePosition.y ){
			return true;
		}
		return false;
	}

	//==================================================================================================
	// RectTransform形式のタッチ領域をRect形式に変換し取得　
	//==================================================================================================
	public static Rect GetTouchRect(RectTransform rectTransform){
		// Takes the four world-space corners and projects each to the screen with a null camera,
		// which treats world and screen space as the same as in a screen-space overlay canvas.
		// Keeping the minimum and maximum gives an axis-aligned box even when the transform is
		// rotated.
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		
		// Starting from opposite infinities lets the first corner set all four bounds.
		float xMin = float.PositiveInfinity;
		float xMax = float.NegativeInfinity;
		float yMin = float.PositiveInfinity;
		float yMax = float.NegativeInfinity;
		
		for (int i = 0; i < 4; i++){
			Vector3 screenCoor = UnityEngine.RectTransformUtility.WorldToScreenPoint(null, corners[i]);
			if (screenCoor.x < xMin) {
				xMin = screenCoor.x;
			}
			if (screenCoor.x > xMax) {
				xMax = screenCoor.x;
			}
			if (screenCoor.y < yMin) {
				yMin = screenCoor.y;
			}
			if (screenCoor.y > yMax) {
				yMax = screenCoor.y;
			}
		}
		
		// Example: corners at x 100 and 300 and y 50 and 150 give Rect(100, 50, 200, 100).
		return new Rect(xMin, yMin, xMax-xMin, yMax-yMin);
	}
	
	//==================================================================================================
	// 直前のシーン名　取得　
	//==================================================================================================
	public static String GetPreviousSceneName() {
		return previousSceneName;
	}

	//==================================================================================================
	// 直前のシーン名　設定　
	//==================================================================================================
	public static void SetPreviousSceneName(String SceneName) {
		previousSceneName = SceneName;
	}
}
