/*
 * Covers the pinata scene: the first-visit tutorial flag, burst mode, the timed party mode, and
 * band-mode swings and disconnects. Pinata() enters in touch mode and can mark the tutorial as
 * seen beforehand, so the story opens at Select. Tap touches one fixed screen point once a second,
 * and Private reads private int fields through reflection to check hit counters and limits.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PinataTests
{
	static Game Pinata(bool tutorialSeen = true)
	{
		Game game = Game.AtStart();
		// The flag is set before entering the scene, because the story picks its first stage on
		// entry.
		if (tutorialSeen) CommonManager.SetPinataTutorialFirstViewState();
		return game.Do("click StartManager.UsingTouchButtonClick", "wait 1", "click HomeManager.PinataPartyButtonClick", "wait 1");
	}

	static PinataStoryManager Story(Game game) { return game.Find<PinataStoryManager>(); }

	static int Private(object stage, string field)
	{
		// The field must exist and hold an int, or the cast throws; the tests use it for MAX_SWING
		// and swingCounter.
		return (int)stage.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stage);
	}

	static void Tap(Game game, int times)
	{
		// Each touch lands on screen point 500,300 and is followed by a full second of game time.
		for (int i = 0; i < times; i++) game.Do("touch 500 300", "wait 1");
	}

	[Fact]
	public void TheTutorialIsShownOnTheFirstVisitOnly()
	{
		Game game = Pinata(false);
		Assert.Equal(PinataStoryManager.StoryStage.Tutorial, Story(game).Stage);
		// Four hits keep the tutorial running; the fifth shows GREAT JOB, and 2 s later the story
		// moves to Select and the seen flag is stored.
		Tap(game, 4);
		Assert.Equal(PinataStoryManager.StoryStage.Tutorial, Story(game).Stage);
		Tap(game, 1);
		Assert.Equal("GREAT JOB!", game.Find<PinataTutorial>().directionText.text);
		game.Do("wait 2");
		Assert.Equal(PinataStoryManager.StoryStage.Select, Story(game).Stage);
		Assert.True(CommonManager.GetPinataTutorialFirstViewState());

		// Coming back from Home now skips the tutorial because the stored flag is set.
		game.Do("click PinataSelect.BackButtonClick", "wait 1", "click HomeManager.PinataPartyButtonClick", "wait 1");
		Assert.Equal(PinataStoryManager.StoryStage.Select, Story(game).Stage);
	}

	[Fact]
	public void BurstModeBreaksThePinataOnItsLastHitAndNotBefore()
	{
		Game game = Pinata().Do("click PinataSelect.FreePlayButtonClick", "wait 3.5");
		PinataFreeV2 free = game.Find<PinataFreeV2>();
		// MAX_SWING is random from 1 to 4; with 3, two taps do not complete the burst and the
		// third prints the completed event with count 1 and locks input.
		int hits = Private(free, "MAX_SWING");
		Assert.InRange(hits, 1, 4);
		Tap(game, hits - 1);
		Assert.False(game.Printed("Burst Completed"));
		Tap(game, 1);
		Assert.True(game.Printed("[analytics] event Game / Pinata / Burst Completed / 1"));
		Assert.True(free.isDisableInput);
		// Three seconds later the counter is back to 0, input is allowed again and the first break
		// object is showing.
		game.Do("wait 3");
		Assert.Equal(0, Private(free, "swingCounter"));
		Assert.False(free.isDisableInput);
		Assert.True(free.pinata_break[0].activeSelf);
	}

	[Fact]
	public void PartyModeEndsWithTheCountedResult()
	{
		// The 6.5 s wait reaches the Start message, so all twenty taps fall inside the timed
		// round.
		Game game = Pinata().Do("click PinataSelect.TimerButtonClick", "wait 6.5");
		PinataTimerV2 timer = game.Find<PinataTimerV2>();
		Assert.Equal("Start", timer.messageText.text);
		Tap(game, 20);
		int points = int.Parse(timer.pointText.text);
		Assert.True(points > 0);
		// Forty seconds later the round has ended, and the result must equal the points shown
		// right after the taps.
		game.Do("wait 40");
		Assert.Equal("Result : " + points, timer.messageText.text);
		game.Do("click PinataTimerV2.BackButtonClick");
		Assert.Equal(PinataStoryManager.StoryStage.Select, Story(game).Stage);
	}

	[Fact]
	public void InBandModeSwingsHitAndALostBandResetsToTheConnectStage()
	{
		Game game = Game.AtStart(null, "band-A");
		CommonManager.SetPinataTutorialFirstViewState();
		CommonManager.SignUpPlayerData(new PlayerData { UUID = "band-A", playerName = "Ann", dominantHand = "left" });
		game.Do("click StartManager.UsingRenvevexButtonClick", "wait 1", "click HomeManager.PinataPartyButtonClick", "wait 1.2");
		Assert.Equal(PinataStoryManager.StoryStage.Select, Story(game).Stage);
		game.Do("click PinataSelect.FreePlayButtonClick", "wait 3.5", "band swing", "wait 1");
		// One swing either raises swingCounter to 1 or, when MAX_SWING is 1, completes a burst
		// that resets it; adding the completed flag makes both cases equal 1.
		Assert.Equal(1, Private(game.Find<PinataFreeV2>(), "swingCounter") + (game.Printed("Burst Completed") ? 1 : 0));
		game.Do("band power off band-A", "wait 0.1");
		Assert.Equal(PinataStoryManager.StoryStage.ConnectMoffBand, Story(game).Stage);
		Assert.True(game.Find<PinataManager>().notConnectDialogView.activeSelf);
	}

	[Fact]
	public void TheTutorialTakesABandTurnForASwing()
	{
		Game game = Game.AtStart(null, "band-A");
		CommonManager.SignUpPlayerData(new PlayerData { UUID = "band-A", playerName = "Ann", dominantHand = "left" });
		game.Do("click StartManager.UsingRenvevexButtonClick", "wait 1", "click HomeManager.PinataPartyButtonClick", "wait 1.2");
		// The tutorial flag is not set here, so band mode also starts with the tutorial.
		Assert.Equal(PinataStoryManager.StoryStage.Tutorial, Story(game).Stage);
		// Seven seconds is enough for the demo view to hide before the swing is sent.
		game.Do("wait 7");
		Assert.False(game.Find<PinataTutorial>().demoView.activeSelf);
		game.Do("band swing", "wait 1.5");
		Assert.Equal(1, Private(game.Find<PinataTutorial>(), "swingCounter"));
	}
}
