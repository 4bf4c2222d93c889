/*
 * Exercises the Numbers mini-games. Numbers() reaches one counting game in touch mode, and Band()
 * reaches the select stage in band mode with a signed-up band. Tap sends touches 0.3 s apart like
 * a child would. Assertions read the stage and status from NumbersStoryManager and each game's
 * component, count instantiated clones, look for audio lines in the printed output, and read
 * private fields through reflection. Band commands such as swing and power off exercise the swing
 * debounce and the reconnect path.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class NumbersTests
{
	static Game Numbers(string game)
	{
		// The game name is spliced into the select button's method name: "CountDown" gives
		// NumbersSelect.CountingCountDownButtonClick.
		return Game.AtStart().Do("click StartManager.UsingTouchButtonClick", "wait 1", "click HomeManager.NumbersButtonClick", "wait 1",
			"click NumbersSelect.Counting" + game + "ButtonClick");
	}

	static NumbersStoryManager Story(Game game) { return game.Find<NumbersStoryManager>(); }

	/// <summary>Taps as a child does, a few times a second.</summary>
	static void Tap(Game game, string stage, int times)
	{
		// Ten taps therefore take 3 s of game time, which matters to tests that also wait on
		// timers.
		for (int i = 0; i < times; i++) game.Do("click NumbersCounting" + stage + ".TouchButtonClick", "wait 0.3");
	}

	[Fact]
	public void TheRocketLiftsOffOnlyAfterTheCountReachesZero()
	{
		Game game = Numbers("CountDown");
		Assert.Equal(NumbersStoryManager.StoryStage.CountingCountDown, Story(game).Stage);
		// Five taps are too few for the rumble; after ten, the display reads 1 and the rumble has
		// started, but lift-off waits for one more tap.
		Tap(game, "CountDown", 5);
		Assert.False(game.Printed("rocket_rumble"));
		Tap(game, "CountDown", 5);
		Assert.True(game.Printed("plays rocket_rumble"));
		Assert.Equal("1", game.Find<NumbersCountingCountDown>().numberText.text);
		// Two idle seconds at 1 must not launch the rocket by itself.
		game.Do("wait 2");
		Assert.False(game.Find<NumbersCountingCountDown>().rocketLiftOff.activeSelf);
		game.Do("click NumbersCountingCountDown.TouchButtonClick");
		Assert.Equal("0", game.Find<NumbersCountingCountDown>().numberText.text);
		Assert.True(game.Find<NumbersCountingCountDown>().rocketLiftOff.activeSelf);
		game.Do("wait 2");
		Assert.True(game.Printed("plays rocket_go"));
		// Three seconds after rocket_go, the stage hides the rocket and resets the display to 10,
		// ready for another round.
		game.Do("wait 3");
		Assert.False(game.Find<NumbersCountingCountDown>().rocketLiftOff.activeSelf);
		Assert.Equal("10", game.Find<NumbersCountingCountDown>().numberText.text);
	}

	/// <summary>
	/// Counts every object whose name ends in "(Clone)", so it assumes the splats are the only
	/// instantiated objects in the scene.
	/// </summary>
	static int Splats() { return Engine.AllObjects().Count(g => g.name.EndsWith("(Clone)")); }

	[Fact]
	public void TheTapAfterTheMaximumClearsTheSplatsAndChangesTheirKind()
	{
		// The 3.5 s wait lets the game reach Processing before any tap is sent, so every one of
		// the 50 taps counts.
		Game game = Numbers("Free").Do("wait 3.5");
		NumbersCountingFree free = game.Find<NumbersCountingFree>();
		Assert.Equal(NumbersStoryManager.StoryStage.CountingFree, Story(game).Stage);
		Assert.Equal(NumbersStoryManager.StageStatus.Processing, free.Status);
		for (int i = 0; i < 50; i++) game.Do("click NumbersCountingFree.TouchButtonClick");
		Assert.Equal("50", free.numberTextMesh.text);
		Assert.Equal(50, Splats());
		// Each splat plays its own clip from when it is made: the last is on its third frame, the first has ended.
		game.Do("wait 0.1");
		// The clip sits on the clone's child objects, so the query selects children whose parent
		// is a clone.
		var frames = Engine.AllObjects().Where(g => g.transform.parent != null && g.transform.parent.name.EndsWith("(Clone)"))
			.Select(g => g.GetComponent<MovieClipBehaviour>().movieClip.getCurrentFrame()).ToList();
		Assert.Equal(3, frames.Min());
		Assert.Equal(12, frames.Max());
		// The sprite reference is kept so that NotSame can show the splat kind changed after the
		// 51st tap reset the count.
		Sprite kind = free.barImage.sprite;
		Tap(game, "Free", 1);
		game.Do("wait 0.1");
		Assert.Equal("0", free.numberTextMesh.text);
		Assert.Equal(0, Splats());
		Assert.NotSame(kind, free.barImage.sprite);
	}

	[Fact]
	public void TheBalloonPopsAtItsCountAndNotBefore()
	{
		Game game = Numbers("Number").Do("wait 0.1");
		NumbersCountingNumber number = game.Find<NumbersCountingNumber>();
		// randomIndex is private and read by reflection; it is the tap count at which the balloon
		// is full, between 16 and 30.
		int pop = (int)typeof(NumbersCountingNumber).GetField("randomIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(number);
		Assert.InRange(pop, 16, 30);
		// With pop = 20, twenty taps show "20" and nothing pops even after 3 s; the 21st tap pops
		// it, and a second later the count and the balloon clip are back at 0 and frame 1.
		Tap(game, "Number", pop);
		game.Do("wait 3");
		Assert.False(game.Printed("balloon_pop"));
		Assert.Equal(pop.ToString(), number.numberText.text);
		Tap(game, "Number", 1);
		game.Do("wait 2");
		Assert.True(game.Printed("plays balloon_pop"));
		game.Do("wait 1");
		Assert.Equal("0", number.numberText.text);
		Assert.Equal(1, number.balloonAnimation.GetComponent<MovieClipBehaviour>().movieClip.getCurrentFrame());
	}

	[Fact]
	public void EachGameMovesToTheNextAndBackGoesToSelectAndHome()
	{
		// Select cycles CountDown to Free to Number and back to CountDown, while Back always
		// returns to the Select stage.
		Game game = Numbers("CountDown");
		game.Do("click NumbersCountingCountDown.SelectButtonClick");
		Assert.Equal(NumbersStoryManager.StoryStage.CountingFree, Story(game).Stage);
		game.Do("click NumbersCountingFree.SelectButtonClick");
		Assert.Equal(NumbersStoryManager.StoryStage.CountingNumber, Story(game).Stage);
		game.Do("click NumbersCountingNumber.SelectButtonClick");
		Assert.Equal(NumbersStoryManager.StoryStage.CountingCountDown, Story(game).Stage);
		game.Do("click NumbersCountingCountDown.BackButtonClick");
		Assert.Equal(NumbersStoryManager.StoryStage.Select, Story(game).Stage);
		game.Do("click NumbersSelect.CountingNumberButtonClick");
		// Choosing Number from Select also sets the animator's viewState, not just the story
		// stage.
		Assert.Equal(4, Story(game).viewAnimator.GetInteger("viewState"));
		game.Do("click NumbersCountingNumber.BackButtonClick", "click NumbersSelect.BackButtonClick", "wait 1");
		Assert.Equal("Home", game.Scene);
	}

	static Game Band()
	{
		// The profile is signed up after boot but before the Start button, so band mode goes to
		// Home instead of the band question.
		Game game = Game.AtStart(null, "band-A");
		CommonManager.SignUpPlayerData(new PlayerData { UUID = "band-A", playerName = "Ann", dominantHand = "right" });
		return game.Do("click StartManager.UsingRenvevexButtonClick", "wait 1", "click HomeManager.NumbersButtonClick", "wait 1.2");
	}

	[Fact]
	public void InBandModeEachSwingCountsAtMostOnceInHalfASecond()
	{
		Game game = Band();
		Assert.Equal(NumbersStoryManager.StoryStage.Select, Story(game).Stage);
		// A touch in band mode leaves the count at 0, so only swings count here.
		game.Do("click NumbersSelect.CountingNumberButtonClick", "click NumbersCountingNumber.TouchButtonClick");
		NumbersCountingNumber number = game.Find<NumbersCountingNumber>();
		Assert.Equal("0", number.numberText.text);
		// Two swings at the same moment count once; the third comes 0.6 s later and counts, giving
		// 2.
		game.Do("band swing", "band swing", "wait 0.6", "band swing");
		Assert.Equal("2", number.numberText.text);
	}

	[Fact]
	public void ALostBandSendsTheStoryBackToConnectWithTheDialog()
	{
		// Powering off mid-game shows the dialog and moves the story to ConnectMoffBand; after
		// reconnecting, the story goes to Select, not back to Free.
		Game game = Band().Do("click NumbersSelect.CountingFreeButtonClick", "band power off band-A", "wait 0.1");
		Assert.Equal(NumbersStoryManager.StoryStage.ConnectMoffBand, Story(game).Stage);
		Assert.True(game.Find<NumbersManager>().notConnectDialogView.activeSelf);
		game.Do("band power on band-A", "click NumbersConnectMoffBand.ReConnectButtonClick", "wait 0.1");
		Assert.Equal(NumbersStoryManager.StoryStage.Select, Story(game).Stage);
	}

	[Fact]
	public void ADisconnectWhileConnectingConnectsAgain()
	{
		Game game = Band();
		NumbersManager manager = game.Find<NumbersManager>();
		// Calling DisConnectFinish right after MoffConnect drops connectState at once, and 0.1 s
		// later the manager has reconnected on its own.
		manager.MoffConnect();
		manager.DisConnectFinish("band-A");
		Assert.False(manager.connectState);
		game.Do("wait 0.1");
		Assert.True(manager.connectState);
	}
}
