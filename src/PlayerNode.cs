/*
 * Forwards a player row's image, edit and delete clicks to the settings manager through
 * SendMessage, passing the row's displayed name so the receiver can tell which player was clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNode : MonoBehaviour {
    public SettingsManager settingsManager;
    public Image SelectImage;
    public Image playerImage;
    public Text playerNameText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayerImageButtonClick() {
        settingsManager.SendMessage("PlayerSelectButtonClick", playerNameText.text);
    }

    public void EditButtonClick() {
        settingsManager.SendMessage("PlayerEditButtonClick", playerNameText.text);
    }

    public void DeleteButtonClick() {
        settingsManager.SendMessage("PlayerDeleteButtonClick", playerNameText.text);
    }
}
