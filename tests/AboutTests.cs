/*
 * Drives the About scene through Game commands and checks its parents' gate. The puzzle is read
 * back from the instruction text the way a player would read it, answered or missed by a drag in
 * screen pixels, and judged by the printed url and analytics lines and by ParentsGate.state. Other
 * cases check that a button fires only when one touch both starts and ends on it, and that one
 * touch reaches every collider under it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Records the touchNumber of each TrampolineTouchDown it receives, so a test can see which
/// colliders a touch reached.
/// </summary>
public class TouchProbe : MonoBehaviour
{
	public List<int> downs = new List<int>();
	void TrampolineTouchDown(TouchInputHandler.TouchInfo info) { downs.Add(info.touchNumber); }
}

public class AboutTests
{
	static Game About()
	{
		// The touch at 640,400 after the one-second wait brings up the gate, which the first test
		// sees as State.Pushed.
		return Game.AtStart().Do("click StartManager.AboutRenvevexButtonClick", "wait 1", "touch 640 400");
	}

	static ParentsGate Gate(Game game) { return game.Find<ParentsGate>(); }

	/// <summary>The shape and the corner the instruction names, as the player reads them.</summary>
	static (ParentsGateToken token, Vector2 corner) Puzzle(ParentsGate gate)
	{
		string text = gate.instructionText.text;
		ParentsGateToken token = new[] { gate.leftToken, gate.centerToken, gate.rightToken }
			.Single(t => text.Contains(t.tokenType.ToString().ToLower()));
		// Targets lie near the edges of the default 1280x720 screen, with y counted up from the
		// bottom: top-left is 80,680 and bottom-right is 1200,40.
		float x = text.Contains("left") ? 80 : 1200, y = text.Contains("top") ? 680 : 40;
		return (token, new Vector2(x, y));
	}

	static string Drag(ParentsGateToken token, Vector2 to)
	{
		// The token's world position is used directly as a screen point in pixels.
		Vector3 from = token.transform.position;
		return "drag " + from.x + " " + from.y + " " + to.x + " " + to.y;
	}

	[Fact]
	public void TheGateOpensTheLinkOnTheNamedShapeInTheNamedCorner()
	{
		Game game = About();
		Assert.Equal(ParentsGate.State.Pushed, ParentsGate.state);
		Assert.False(game.Printed("[url]"));
		Assert.False(Gate(game).eventSystem.activeSelf);
		var (token, corner) = Puzzle(Gate(game));
		game.Do(Drag(token, corner));
		Assert.True(game.Printed("[analytics] event Link / Open / https://renvevex.example/ / 1"));
		Assert.True(game.Printed("[url] https://renvevex.example/"));
		Assert.Equal(ParentsGate.State.Pulled, ParentsGate.state);
		Assert.True(Gate(game).eventSystem.activeSelf);
	}

	[Fact]
	public void AWrongCornerPutsTheTokensBackAndShufflesANewPuzzle()
	{
		Game game = About();
		ParentsGate gate = Gate(game);
		var (token, corner) = Puzzle(gate);
		Vector3 home = token.transform.position;
		int shuffles = 0;
		for (int i = 0; i < 5; i++)
		{
			string before = gate.instructionText.text + gate.leftToken.tokenType + gate.centerToken.tokenType;
			(token, corner) = Puzzle(gate);
			// Mirroring x keeps the named height but picks the wrong side, so each drag is a miss.
			game.Do(Drag(token, new Vector2(corner.x == 80 ? 1200 : 80, corner.y)));
			if (before != gate.instructionText.text + gate.leftToken.tokenType + gate.centerToken.tokenType) shuffles++;
		}
		Assert.False(game.Printed("[url]"));
		Assert.True(shuffles > 0);
		Assert.Equal(ParentsGate.State.Pushed, ParentsGate.state);
		// Only the height is compared, because after a shuffle the token may be a different one
		// from the token home was read from.
		Assert.Equal(home.y, token.transform.position.y);
	}

	[Fact]
	public void TheLanguageButtonRewordsTheSamePuzzleAndThePullButtonHidesTheGate()
	{
		Game game = About();
		ParentsGate gate = Gate(game);
		var (token, corner) = Puzzle(gate);
		game.Do("touch 1100 80");
		Assert.StartsWith("Coloca la figura", gate.instructionText.text);
		Assert.Equal("In English", gate.languageText.text);
		game.Do("touch 1100 80");
		// Tuples compare item by item, so the same token and the same corner are named after the
		// round trip.
		Assert.Equal(Puzzle(gate), (token, corner));

		game.Do("touch 640 300");
		Assert.False(game.Printed("Link / Tap / https://renvevex.example/support"));
		game.Do("touch 1180 480", "wait 0.1");
		Assert.Equal(ParentsGate.State.Pulled, ParentsGate.state);
		game.Do("touch 640 300");
		Assert.True(game.Printed("Link / Tap / https://renvevex.example/support"));
		game.Do("key Space");
		Assert.Equal(ParentsGate.State.Pulled, ParentsGate.state);
	}

	[Fact]
	public void AButtonFiresOnlyWhenTouchDownAndUpBothHitIt()
	{
		// Each drag starts on one point and ends on another, so neither press counts as a click.
		Game game = Game.AtStart().Do("load AboutRenvevex", "drag 640 200 640 600", "drag 640 600 640 200");
		Assert.False(game.Printed("[url]"));
		game.Do("touch 640 200");
		Assert.True(game.Printed("[url] https://store.renvevex.example/"));
		Assert.Equal(ParentsGate.State.Pulled, ParentsGate.state);
	}

	[Fact]
	public void TouchesReachEveryColliderUnderThem()
	{
		Game game = Game.AtStart().Do("load AboutRenvevex");
		TouchProbe[] probes = new[] { 100f, 100f, 500f }.Select(x =>
		{
			TouchProbe probe = new GameObject("Probe").AddComponent<TouchProbe>();
			probe.transform.position = new Vector3(x, 100, 0);
			probe.gameObject.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
			return probe;
		}).ToArray();
		game.Do("touch 110 90", "touch 120 100");
		// Both probes at x 100 cover the two touches, so each receives touch number 1 and then 2;
		// the probe at 500 is out of reach.
		Assert.Equal(new[] { 1, 2 }, probes[0].downs);
		Assert.Equal(new[] { 1, 2 }, probes[1].downs);
		Assert.Empty(probes[2].downs);
	}
}
