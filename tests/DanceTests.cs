/*
 * Plays the dance games through Game commands, either by touch or with a simulated band, and reads
 * private state of the stage classes by reflection to check scoring. Helpers reach the dance
 * select screen, wait for each follow-along prompt, and map arrows to screen swipes or band poses.
 * The tests cover scoring, the completion view, pose-to-direction mapping, freezing and thawing of
 * the music, prompt timing, losing the band and gesture sounds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DanceTests
{
	static Game Dance(string bands = null)
	{
		// With bands given, a player whose UUID is the band string is signed up before the band
		// button is clicked; without bands, touch mode is chosen.
		Game game = Game.AtStart(null, bands);
		if (bands != null)
		{
			CommonManager.SignUpPlayerData(new PlayerData { UUID = bands, playerName = "Ann", dominantHand = "right" });
			game.Do("click StartManager.UsingRenvevexButtonClick");
		}
		else game.Do("click StartManager.UsingTouchButtonClick");
		return game.Do("wait 1", "click HomeManager.DanceTimeButtonClick", "wait 1.2");
	}

	static T Private<T>(object stage, string field)
	{
		// GetField gives null for a missing or renamed field, so the call then throws
		// NullReferenceException.
		return (T)stage.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stage);
	}

	/// <summary>Waits for the next prompt and returns the arrow it shows.</summary>
	static string NextPrompt(Game game, DanceFollowAlong follow)
	{
		// Waits at most 300 steps of 0.02 s, six seconds in all, for followCheckState to turn
		// true; the arrow is then read from a sprite name such as arrow_up.
		for (int i = 0; i < 300 && !Private<bool>(follow, "followCheckState"); i++) game.Do("wait 0.02");
		return follow.followImage.sprite.name.Replace("arrow_", "");
	}

	/// <summary>
	/// Each swipe is a drag in screen pixels, 200 px long vertically or 300 px horizontally.
	/// </summary>
	static readonly Dictionary<string, string> Swipes = new Dictionary<string, string>
	{
		{ "up", "drag 640 300 640 500" }, { "down", "drag 640 500 640 300" },
		{ "left", "drag 800 360 500 360" }, { "right", "drag 500 360 800 360" },
	};

	[Fact]
	public void FollowAlongScoresTheMatchingSwipeAndOpensTheCompletionViewAfterTen()
	{
		Game game = Dance().Do("click DanceSelect.FollowAlongButtonClick", "wait 3.5");
		DanceFollowAlong follow = game.Find<DanceFollowAlong>();
		string arrow = NextPrompt(game, follow);
		// Any swipe other than the prompted one leaves the count at zero.
		game.Do(Swipes[Swipes.Keys.First(k => k != arrow)]);
		Assert.Equal(0, Private<int>(follow, "clearCount"));
		game.Do(Swipes[arrow]);
		Assert.Equal(1, Private<int>(follow, "clearCount"));
		// Nine more matched prompts bring the count to ten.
		for (int hit = 2; hit <= 10; hit++) game.Do(Swipes[NextPrompt(game, follow)]);
		Assert.True(follow.completionView.activeSelf);
		Assert.Equal("completion_1", follow.completionImage.sprite.name);
		// A tap is ignored until the completion vocal has ended.
		game.Do("wait 0.5", "click DanceFollowAlong.CompletionViewTapFieldClick");
		Assert.True(follow.completionView.activeSelf);
		game.Do("wait 8");
		Assert.False(follow.completionView.activeSelf);
		// The third argument compares the values to three decimal places.
		Assert.Equal(1.1f, follow.bgmAudioSource.pitch, 3);
	}

	[Fact]
	public void ArmPosesMapToDirections()
	{
		Game game = Dance("band-A").Do("click DanceSelect.FollowAlongButtonClick");
		DanceFollowAlong follow = game.Find<DanceFollowAlong>();
		MethodInfo check = typeof(DanceFollowAlong).GetMethod("CheckInstruction", BindingFlags.Instance | BindingFlags.NonPublic);
		string Pose(string vertical, string horizontal)
		{
			game.Do("band pose " + vertical + " " + horizontal);
			return check.Invoke(follow, null).ToString();
		}
		// When both poses are off Base, the vertical pose wins over the horizontal one.
		Assert.Equal("UP", Pose("BaseUp", "Left"));
		Assert.Equal("DOWN", Pose("Down", "Right"));
		Assert.Equal("LEFT", Pose("Base", "LeftMiddle"));
		Assert.Equal("RIGHT", Pose("Base", "Right"));
		Assert.Equal("BASE", Pose("Base", "Base"));
	}

	[Fact]
	public void InBandModeThePoseScores()
	{
		Game game = Dance("band-A").Do("click DanceSelect.FollowAlongButtonClick", "wait 3.5");
		DanceFollowAlong follow = game.Find<DanceFollowAlong>();
		// band pose takes the vertical attitude first, then the horizontal one.
		var poses = new Dictionary<string, string> { { "up", "Up Base" }, { "down", "Down Base" }, { "left", "Base Left" }, { "right", "Base Right" } };
		game.Do("band pose " + poses[NextPrompt(game, follow)]);
		Assert.Equal(1, Private<int>(follow, "clearCount"));
	}

	[Fact]
	public void FreezeDanceFreezesAndThaws()
	{
		Game game = Dance().Do("click DanceSelect.FreezePlayButtonClick", "wait 4.5");
		DanceFreeze freeze = game.Find<DanceFreeze>();
		Assert.True(freeze.bgmAudioSource.isPlaying);
		Assert.True(freeze.hiphopFloor.activeSelf);
		int frames = 0;
		// Each loop is capped at 600 waits of 0.02 s, twelve seconds in all, so a freeze that
		// never comes fails the assert instead of hanging.
		for (; !freeze.iceBlock.activeSelf && frames < 600; frames++) game.Do("wait 0.02");
		Assert.True(freeze.iceBlock.activeSelf);
		Assert.False(freeze.bgmAudioSource.isPlaying);
		float paused = freeze.bgmAudioSource.time;
		for (frames = 0; freeze.iceBlock.activeSelf && frames < 600; frames++) game.Do("wait 0.02");
		Assert.False(freeze.iceBlock.activeSelf);
		Assert.True(freeze.bgmAudioSource.isPlaying);
		// The music goes on from where the freeze paused it.
		Assert.InRange(freeze.bgmAudioSource.time, paused, paused + 0.05f);
		game.Do("click DanceFreeze.CountryChangeButtonClick", "wait 1.5");
		Assert.Equal("button_country_selected", freeze.cuntryButtonImage.sprite.name);
		Assert.True(freeze.countryFloor.activeSelf);
		Assert.Equal("country", freeze.bgmAudioSource.clip.name);
	}

	[Fact]
	public void PromptsComeOnBarChanges()
	{
		Game game = Dance().Do("click DanceSelect.FollowAlongButtonClick", "wait 3.5");
		DanceFollowAlong follow = game.Find<DanceFollowAlong>();
		var times = new List<float>();
		// The ?. operator keeps a null sprite before the first prompt from throwing.
		string shown = follow.followImage.sprite?.name;
		for (int frame = 0; frame < 600 && times.Count < 3; frame++)
		{
			// Stepping single frames of 1/60 s puts each change time within about 0.017 s of when
			// it happened, inside the 0.05 s tolerance around two seconds.
			Engine.Frame();
			if (follow.followImage.sprite?.name != shown) times.Add(Time.time);
			shown = follow.followImage.sprite?.name;
		}
		Assert.Equal(3, times.Count);
		Assert.InRange(times[1] - times[0], 1.95f, 2.05f);
		Assert.InRange(times[2] - times[1], 1.95f, 2.05f);
	}

	[Fact]
	public void ALostBandSendsTheDanceBackToConnect()
	{
		Game game = Dance("band-A");
		Assert.Equal(DanceStoryManager.StoryStage.Select, game.Find<DanceStoryManager>().Stage);
		// Commands run in order: the freeze game starts, then band-A loses power.
		game.Do("click DanceSelect.FreezePlayButtonClick", "band power off band-A", "wait 0.1");
		Assert.Equal(DanceStoryManager.StoryStage.ConnectMoffBand, game.Find<DanceStoryManager>().Stage);
		DanceManager manager = game.Find<DanceManager>();
		Assert.True(manager.notConnectDialogView.activeSelf);
		game.Do("band power on band-A", "click DanceConnectMoffBand.ReConnectButtonClick", "wait 0.1");
		Assert.Equal(DanceStoryManager.StoryStage.Select, game.Find<DanceStoryManager>().Stage);
		// Once the dialog has reconnected, a later loss leaves connecting to the dialog again.
		game.Do("band power off band-A", "wait 0.1");
		Assert.True(manager.notConnectDialogView.activeSelf);
		Assert.False(manager.progresView.activeSelf);
	}

	[Fact]
	public void InFreezeDanceAnArmUpPlaysItsSoundOncePerGesture()
	{
		Game game = Dance("band-A").Do("click DanceSelect.FreezePlayButtonClick", "wait 7", "band pose Up Base", "band swing", "wait 1.2");
		// Single fails unless exactly one output line matches, so the clap plays once for the held
		// pose and swing.
		Assert.Single(game.Output, l => l.Contains("FreezeMove plays hiphop_clap"));
		game.Do("band swing", "wait 0.1");
		// A second swing with the arm still up adds no FreezeMove play line.
		Assert.Single(game.Output, l => l.Contains("FreezeMove plays"));
	}
}
