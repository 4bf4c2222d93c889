using UnityEngine;

public class PlayerAddNode : MonoBehaviour {
    public SettingsManager settingsManager;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void PlayerAddButtonClick() {
        // The method is called by name, so renaming it in SettingsManager is not caught at compile
        // time.
        settingsManager.SendMessage("PlayerAddButtonClick");
    }
}
