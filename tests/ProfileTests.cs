/*
 * Checks band registration, the Settings player list and the CommonManager lookups. ToSwing walks
 * Registration from the Bluetooth stage through scanning to the found screen, and Register
 * continues by swinging a band, typing a name and choosing a hand and a colour. The bands the host
 * reports come from Game's comma-separated bands argument. Saved profiles are read back after a
 * restart through FileController, and Listed turns the visible PlayerNodes into names, with "*"
 * marking the selected one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	/// <summary>
	/// The 0.2 s wait after the scan is what the found screen needs before its Next is clicked.
	/// </summary>
	static readonly string[] ToSwing =
	{
		"click RegistrationBlueToothOn.NextButtonClick",
		"click RegistrationPowerOn.ScanRenvevexBandButtonClick",
		"wait 0.2",
		"click RegistrationFound.NextButtonClick",
	};

	/// <summary>Registers the named band from the Registration scene on.</summary>
	static void Register(Game game, string uuid, string name, string hand, string colour)
	{
		// Hand and colour are spliced into method names: "Right" and "Blue" give
		// RegistrationHand.RightButtonClick and RegistrationBandColor.BlueColorButtonClick.
		game.Do(ToSwing).Do("band swing " + uuid, "type " + name, "click RegistrationName.NameNextButtonClick",
			"click RegistrationHand." + hand + "ButtonClick", "click RegistrationBandColor." + colour + "ColorButtonClick",
			"click RegistrationConfirm.OkButtonClick", "wait 1");
	}

	[Fact]
	public void RegistrationSavesTheSwungBandAndGoesHome()
	{
		Game game = Game.AtStart(null, "band-A,band-B").Do("click StartManager.UsingRenvevexButtonClick", "wait 1",
			"click HaveAMoffManager.UsingMoffButtonClick", "wait 1");
		Assert.Equal("Registration", game.Scene);
		game.Do(ToSwing);
		// Two bands passed to Game show up as a count of 2 on the found screen.
		Assert.Equal("2 RENVEVEX", game.Find<RegistrationFound>().renvevexCountText.text);
		// A name of only spaces is refused, so the story stays at the Name stage.
		game.Do("band swing band-B", "type   ", "click RegistrationName.NameNextButtonClick");
		Assert.Equal(RegistrationStoryManager.StoryStage.Name, game.Find<RegistrationStoryManager>().Stage);
		game.Do("type Ann", "click RegistrationName.NameNextButtonClick", "click RegistrationHand.LeftButtonClick",
			"click RegistrationBandColor.PinkColorButtonClick", "click RegistrationConfirm.OkButtonClick", "wait 1");
		Assert.Equal("Home", game.Scene);

		Game restarted = Game.AtStart(game.DataPath, "band-A,band-B");
		PlayerData saved = FileController.Load("PlayerData").Single();
		// Choosing Left and Pink stores "left" and band colour 1, and the only profile is
		// selected.
		Assert.Equal(("band-B", "Ann", "left", 1, true), (saved.UUID, saved.playerName, saved.dominantHand, saved.bandColor, saved.selectPlayer));
		restarted.Do("click StartManager.UsingRenvevexButtonClick", "wait 1");
		Assert.Equal("Home", restarted.Scene);

		// A second registration, opened from Settings, lists only the band not yet registered and returns there.
		restarted.Do("click HomeManager.SettingsButtonClick", "wait 1", "click PlayerAddNode.PlayerAddButtonClick", "wait 1");
		Register(restarted, "band-A", "Bob", "Right", "Blue");
		Assert.Equal("Settings", restarted.Scene);
		// The second profile is appended after the first rather than replacing it.
		Assert.Equal(new[] { "band-B", "band-A" }, FileController.Load("PlayerData").Select(p => p.UUID));
	}

	[Fact]
	public void WithoutBluetoothNextDoesNothing()
	{
		// With Bluetooth off, Next leaves the story at BlueToothOn; after turning it on, the same
		// click moves to PowerOn.
		Game game = Game.AtStart(null, "band-A").Do("load Registration", "bluetooth off", "click RegistrationBlueToothOn.NextButtonClick");
		Assert.Equal(RegistrationStoryManager.StoryStage.BlueToothOn, game.Find<RegistrationStoryManager>().Stage);
		game.Do("bluetooth on", "click RegistrationBlueToothOn.NextButtonClick");
		Assert.Equal(RegistrationStoryManager.StoryStage.PowerOn, game.Find<RegistrationStoryManager>().Stage);
	}

	[Fact]
	public void NoBandInRangeShowsTheDialog()
	{
		// No bands argument means no band is in range, so the scan shows the dialog and the story
		// stays at PowerOn.
		Game game = Game.AtStart().Do("load Registration").Do(ToSwing);
		Assert.True(game.Find<RegistrationManager>().notConnectDialogView.activeSelf);
		Assert.Equal(RegistrationStoryManager.StoryStage.PowerOn, game.Find<RegistrationStoryManager>().Stage);
	}

	[Fact]
	public void ALostBandSendsTheStoryBackToTheStart()
	{
		Game game = Game.AtStart(null, "band-A").Do("load Registration").Do(ToSwing);
		Assert.Equal(RegistrationStoryManager.StoryStage.Swing, game.Find<RegistrationStoryManager>().Stage);
		// Losing the band at the Swing stage shows the dialog and sends registration all the way
		// back to BlueToothOn.
		game.Do("band power off band-A", "wait 0.1");
		Assert.True(game.Find<RegistrationManager>().notConnectDialogView.activeSelf);
		Assert.Equal(RegistrationStoryManager.StoryStage.BlueToothOn, game.Find<RegistrationStoryManager>().Stage);
	}

	static Game SettingsWith(params string[] names)
	{
		Game game = Game.AtStart();
		foreach (string name in names)
			CommonManager.SignUpPlayerData(new PlayerData { UUID = "uuid-" + name, playerName = name, dominantHand = "left", bandColor = 0 });
		return game.Do("load Settings", "wait 0.1");
	}

	static List<string> Listed(Game game)
	{
		return Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PlayerNode>()).Where(n => n != null)
			.Select(n => n.playerNameText.text + (n.SelectImage.color.a > 0 ? "*" : "")).ToList();
	}

	[Fact]
	public void SettingsSelectsAPlayer()
	{
		Game game = SettingsWith("Ann", "Bob");
		Assert.Equal(new[] { "Ann*", "Bob" }, Listed(game));
		// The "2:" prefix aims the click at Bob's node, as the following assertions show.
		game.Do("click 2:PlayerNode.PlayerImageButtonClick");
		Assert.Equal(new[] { "Ann", "Bob*" }, Listed(game));
		Assert.Equal("uuid-Bob", CommonManager.GetPlayerUUID());
	}

	[Fact]
	public void SettingsEditsAPlayer()
	{
		// Renaming Ann to Cy keeps her UUID and selection, stores "right" and band colour 2, and
		// moves her after Bob in the list.
		Game game = SettingsWith("Ann", "Bob").Do("click 1:PlayerNode.EditButtonClick", "type Cy",
			"click SettingsManager.EditNameOkButton", "click SettingsManager.EditHandRightButton", "click SettingsManager.EditBlueColorBandButton");
		PlayerData edited = CommonManager.GetPlayerDataforName("Cy");
		Assert.Equal(("uuid-Ann", "right", 2), (edited.UUID, edited.dominantHand, edited.bandColor));
		Assert.Equal(new[] { "Bob", "Cy*" }, Listed(game));
		// Finishing the edit returns the Settings animator to viewState 0.
		Assert.Equal(0, game.Find<SettingsManager>().viewAnimator.GetInteger("viewState"));
	}

	[Fact]
	public void DeletingTheSelectedPlayerSelectsTheFirstLeft()
	{
		// Deleting the selected first player passes the selection to Bob, the first player left.
		Game game = SettingsWith("Ann", "Bob", "Cy").Do("click 1:PlayerNode.DeleteButtonClick");
		Assert.Equal(new[] { "Bob*", "Cy" }, Listed(game));
		game.Do("click SettingsManager.BackButtonClick", "wait 1");
		Assert.Equal("Home", game.Scene);
	}

	[Fact]
	public void BeforeAnyPlayerIsSavedTheLookupsFindNone()
	{
		Game.AtStart();
		// With nothing saved, the lookups answer false, null and an empty hand string rather than
		// throwing.
		Assert.False(CommonManager.CheckPlayerDataforUUID("band-A"));
		Assert.Null(CommonManager.GetPlayerDataforName("Ann"));
		Assert.Equal("", CommonManager.GetDominantHandforUUID("band-A"));
	}
}
