/*
 * Fills the scroll view with one row per player returned by FileController.Load("PlayerData"),
 * wiring each row to the settings manager and showing its band sprite and selection mark, then
 * appends an add-player row at the end, even when no players are saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScrollController : MonoBehaviour {
    [SerializeField]
    private RectTransform playerPrefab;

    [SerializeField]
    private RectTransform playerAddPrefab;

    public SettingsManager settingsManager;
    public Sprite[] renvevexImages;

	// Use this for initialization
	void Start () {
        ScrollViewSetting();
	}

    public void reload() {
        // Removes every existing row, the add-player row included, before rebuilding so the list
        // is not duplicated.
        foreach (Transform n in transform)
        {
            GameObject.Destroy(n.gameObject);
        }

        ScrollViewSetting();

    }

    /// <summary>
    /// Set Scroll View.
    /// </summary>
    void ScrollViewSetting() {
        var list = FileController.Load("PlayerData");
        if (list != null) {
            foreach (var pd in list) {
                var d = Instantiate(playerPrefab) as RectTransform;
                d.SetParent(transform, false);
                var text = d.GetComponentInChildren<Text>();
                text.text = pd.playerName;

                var playerNode = d.GetComponentInChildren<PlayerNode>();
                playerNode.settingsManager = this.settingsManager;
                // bandColor indexes the sprite array directly, so a stored 2 shows
                // renvevexImages[2].
                playerNode.playerImage.sprite = renvevexImages[pd.bandColor];
                if (pd.selectPlayer) {
                    // The selected player gets a fully opaque white marker; every other row gets
                    // alpha 0, which hides it.
                    playerNode.SelectImage.color = new Color(1,1,1,1);
                } else {
                    playerNode.SelectImage.color = new Color(0,0,0,0);
                }
            }
        }

        var e = Instantiate(playerAddPrefab) as RectTransform;
        e.SetParent(transform, false);
        var playerAddNode = e.GetComponentInChildren<PlayerAddNode>();
        playerAddNode.settingsManager = this.settingsManager;
    }
}
