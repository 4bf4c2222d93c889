/*
 * Drives the menu scenes end to end: each test boots a fresh Game, sends host commands such as
 * click, load and wait, and then checks the loaded scene name, printed analytics lines and
 * component fields. Profiles are added directly through CommonManager.SignUpPlayerData, and
 * whether one exists decides if band mode stops at the band question or goes straight to Home.
 * Persistence is checked by booting a second Game on the first one's DataPath and reading
 * "PlayerData" back through FileController.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Only the UUID varies between calls, because these tests look at whether a profile exists and
	/// which one is selected, not at its other fields.
	/// </summary>
	static void SaveProfile(string uuid)
	{
		CommonManager.SignUpPlayerData(new PlayerData { UUID = uuid, playerName = "Ann", dominantHand = "right", bandColor = 2 });
	}

	[Fact]
	public void SplashesFadeToStart()
	{
		// Cumulative times are 2.4 s on the first splash, 2.6 s on the second and 5.1 s on Start,
		// so each splash switch falls inside a 0.2 s window.
		Game game = new Game().Do("wait 2.4");
		Assert.Equal("Splash_VELVATIX", game.Scene);
		game.Do("wait 0.2");
		Assert.Equal("Splash_Renvevex", game.Scene);
		game.Do("wait 2.5");
		Assert.Equal("Start", game.Scene);
		Assert.True(game.Printed("[analytics] screen \"User – Mode Selection\""));
		Assert.NotNull(game.Find<FadeManager>());
	}

	[Fact]
	public void TouchModeGoesHomeWithTheVersionLabel()
	{
		Game game = Game.AtStart().Do("click StartManager.UsingTouchButtonClick", "wait 1");
		Assert.Equal("Home", game.Scene);
		// Choosing touch mode clears the band-mode flag that Start's other button sets.
		Assert.False(CommonManager.GetUsingRenvevex());
		Assert.Equal(CommonManager.GetAppVer(), game.Find<HomeManager>().verText.text);
		Assert.True(game.Find<HomeManager>().verText.gameObject.activeSelf);
	}

	[Fact]
	public void BandModeAsksForABandUntilAProfileIsSaved()
	{
		Game game = Game.AtStart().Do("click StartManager.UsingRenvevexButtonClick", "wait 1");
		Assert.Equal("HaveARenvevexBand", game.Scene);
		Assert.True(CommonManager.GetUsingRenvevex());
		// With no saved profile, Back from the band question returns to Start; once SaveProfile
		// runs, the same Start button skips that scene.
		game.Do("click HaveAMoffManager.BackButtonClick", "wait 1");
		Assert.Equal("Start", game.Scene);

		SaveProfile("band-1");
		game.Do("click StartManager.UsingRenvevexButtonClick", "wait 1");
		Assert.Equal("Home", game.Scene);
	}

	[Fact]
	public void ReturningPlayersSkipTheBandQuestion()
	{
		Game game = Game.AtStart();
		SaveProfile("band-1");
		// Loading the band scene directly with a profile saved still ends at Home, so the check
		// happens in that scene as well as behind Start's button.
		game.Do("load HaveARenvevexBand", "wait 1");
		Assert.Equal("Home", game.Scene);
	}

	/// <summary>
	/// Each row opens About from a different scene, and Back must return to that scene, so About
	/// has to remember which scene opened it.
	/// </summary>
	[Theory]
	[InlineData("Start", "StartManager.AboutRenvevexButtonClick")]
	[InlineData("Home", "HomeManager.AboutMoffButtonClick")]
	[InlineData("HaveARenvevexBand", "HaveAMoffManager.AboutMoffButtonClick")]
	public void AboutReturnsToTheSceneItCameFrom(string from, string button)
	{
		Game game = Game.AtStart().Do("load " + from, "click " + button, "wait 1");
		Assert.Equal("AboutRenvevex", game.Scene);
		Assert.True(game.Printed("[analytics] screen \"About Renvevex Screen\""));
		game.Do("click AboutRenvevexManager.BackButtonClick", "wait 1");
		Assert.Equal(from, game.Scene);
	}

	[Fact]
	public void SavedProfilesSurviveARestart()
	{
		Game first = Game.AtStart();
		SaveProfile("band-1");
		SaveProfile("band-2");

		// The second Game's constructor resets the static state, so after this point only what was
		// written under the shared DataPath carries over.
		Game second = Game.AtStart(first.DataPath);
		List<PlayerData> players = FileController.Load("PlayerData");
		Assert.Equal(new[] { "band-1", "band-2" }, players.ConvertAll(p => p.UUID));
		// The first profile saved becomes the selected player, and its UUID is the current player
		// after the restart.
		Assert.True(players[0].selectPlayer);
		Assert.Equal("band-1", CommonManager.GetPlayerUUID());
		second.Do("click StartManager.UsingRenvevexButtonClick", "wait 1");
		Assert.Equal("Home", second.Scene);
	}

	[Fact]
	public void TheProfileBinderRefusesOtherTypes()
	{
		new Game();
		MemoryStream stream = new MemoryStream();
		// An ArrayList is stored base64-encoded under the PlayerData key instead of a list of
		// PlayerData, and Load must throw rather than hand it back.
		new BinaryFormatter().Serialize(stream, new System.Collections.ArrayList { "x" });
		PlayerPrefs.SetString("PlayerData", System.Convert.ToBase64String(stream.ToArray()));
		Assert.Throws<SerializationException>(() => FileController.Load("PlayerData"));
	}
}
