/*
 * Drives the player settings screen. List buttons select, delete or begin editing a player through
 * CommonManager, and editing walks through name, then dominant hand, then band colour. Each step
 * writes one field of the shared playerData, sets the Animator integer "viewState" and fires
 * "trigger" to show the next panel. EditFinish stores the record, reloads the scroll list and
 * returns to the list. Only PlayerEditButtonClick fills playerData, so the Edit* handlers rely on
 * it having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    // 列挙体------------------------------------
    enum ViewState
    {
        PlayerList,
        EditName,
        EditHand,
        EditBandColor,
    }

    // インスペクター登録変数--------------------
    public PlayerScrollController playerScrollController;
    public ButtonClickSE buttonClickSE;
    public Animator viewAnimator;
    public InputField nameInputField;

    // メンバ変数-------------------------------
    PlayerData playerData;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


    public void EditNameOkButton()
    {
        playerData.playerName = nameInputField.text;
        viewAnimator.SetInteger("viewState", (int)ViewState.EditHand);
        viewAnimator.SetTrigger("trigger");
    }


    public void EditHandRightButton()
    {
        playerData.dominantHand = "right";
        viewAnimator.SetInteger("viewState", (int)ViewState.EditBandColor);
        viewAnimator.SetTrigger("trigger");
    }

    public void EditHandLeftButton()
    {
        playerData.dominantHand = "left";
        viewAnimator.SetInteger("viewState", (int)ViewState.EditBandColor);
        viewAnimator.SetTrigger("trigger");
    }

    /// <summary>
    /// Band colours are stored as codes (orange 0, pink 1, blue 2), and each choice ends the edit
    /// at once.
    /// </summary>
    public void EditOrangeColorBandButton()
    {
        playerData.bandColor = 0;
        EditFinish();
    }

    public void EditPinkColorBandButton()
    {
        playerData.bandColor = 1;
        EditFinish();

    }

    public void EditBlueColorBandButton()
    {
        playerData.bandColor = 2;
        EditFinish();

    }

    public void EditFinish()
    {
        CommonManager.EditPlayerData(playerData);
        // Reloaded after saving so the list shows the edited record.
        playerScrollController.reload();

        viewAnimator.SetInteger("viewState", (int)ViewState.PlayerList);
        viewAnimator.SetTrigger("trigger");

    }

    public void PlayerSelectButtonClick(string name)
    {
        buttonClickSE.SelectButtonClick();

        CommonManager.EditSelectPlayer(CommonManager.GetPlayerDataforName(name));
        playerScrollController.reload();
    }

    public void PlayerEditButtonClick(string name)
    {
        buttonClickSE.SelectButtonClick();

        // Loads the record by name, and its current name pre-fills the input, so pressing OK
        // without typing keeps it.
        playerData = CommonManager.GetPlayerDataforName(name);
        nameInputField.text = playerData.playerName;
        viewAnimator.SetInteger("viewState", (int)ViewState.EditName);
        viewAnimator.SetTrigger("trigger");
    }

    public void PlayerDeleteButtonClick(string name)
    {
        buttonClickSE.BackButtonClick();

        CommonManager.DeletePlayerData(CommonManager.GetPlayerDataforName(name));
        playerScrollController.reload();

    }

    public void PlayerAddButtonClick()
    {
        buttonClickSE.SelectButtonClick();

        // Sets the transition flag before leaving, then fades to the Registration scene over 0.5
        // seconds.
        CommonManager.SetSettingViewTransitionState(true);
        FadeManager.Instance.LoadLevel("Registration", 0.5f);
    }

    public void BackButtonClick()
    {
        FadeManager.Instance.LoadLevel("Home", 0.5f);
    }

}
