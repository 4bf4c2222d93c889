/*
 * Tests the trampoline scene, which downloads a more-apps catalogue, localization data and images,
 * against ContentServer, a python3 http.server serving stubs/content on a loopback port.
 * IClassFixture makes xUnit start the server once for all the tests in the class and dispose it
 * afterwards. Trampoline() points WWW_HOST at the server, or at port 9 on loopback when the server
 * should look down, and can set GAME_SCREEN for the load. The tests cover JSON parsing into view
 * blocks and colours, station logos, the camera's aspect ratio and size, the splash timeline and
 * the parents gate.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using VELVATIX.Trampoline;
using Xunit;

/// <summary>The content, localization and image hosts: stubs/content served on a free loopback port.</summary>
public sealed class ContentServer : IDisposable
{
	readonly Process server;
	public readonly string Address;

	public ContentServer()
	{
		// This walks up from the test binaries' folder until it finds one that contains
		// stubs/content.
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "content"))) dir = Path.GetDirectoryName(dir);
		// Binding port 0 lets the OS choose a free port, which is released again for python to
		// bind.
		TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "127.0.0.1:" + port;
		server = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port + " --directory " + Path.Combine(dir, "stubs", "content"))
			{ RedirectStandardError = true, RedirectStandardOutput = true });
		// This polls up to 100 times, 50 ms apart (about 5 s), until a connection succeeds; if
		// none does, the constructor still returns.
		for (int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", port).Dispose(); return; }
			catch (SocketException) { System.Threading.Thread.Sleep(50); }
		}
	}

	/// <summary>
	/// The python process is killed once the class's tests have finished.
	/// </summary>
	public void Dispose() { server.Kill(); }
}

public class TrampolineTests : IClassFixture<ContentServer>
{
	readonly ContentServer content;
	public TrampolineTests(ContentServer content) { this.content = content; }

	Game Trampoline(bool serverUp = true, string screen = null)
	{
		Environment.SetEnvironmentVariable("WWW_HOST", serverUp ? content.Address : "127.0.0.1:9");
		Environment.SetEnvironmentVariable("GAME_SCREEN", screen);
		Game game = new Game().Do("load Trampoline");
		// GAME_SCREEN is cleared after the load so that later games use the default screen.
		Environment.SetEnvironmentVariable("GAME_SCREEN", null);
		return game;
	}

	[Fact]
	public void EachBlockTypeParsesIntoItsViewBlockAndUnknownOnesAreDropped()
	{
		Game game = Trampoline().Do("wait 0.2");
		MoreAppsData data = game.Find<MoreAppsData>();
		Assert.True(data.hasFinishedPopulatingData);
		// The five known block types come out in order with indexes 0 to 4; types the parser does
		// not know leave no block and no gap in the indexes.
		Assert.Equal(new[] { "LargeFeature", "SplitFeature", "PanelSingleRow", "PanelPreferTwoRows", "PanelLargeIcons" }, data.viewBlocks.Select(b => b.type.ToString()));
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, data.viewBlocks.Select(b => b.index));
		Assert.Equal(("Play now", "https://apps.example/feature"), (data.viewBlocks[0].featureButtonText, data.viewBlocks[0].featureLinkURL));
		// The hex colour 43A047 is compared as a Color32 converted to Color.
		Assert.Equal((Color)new Color32(0x43, 0xA0, 0x47, 255), data.viewBlocks[0].featureButtonColor);
		Assert.Equal("https://apps.example/right", data.viewBlocks[1].splitRightLinkURL);
		Assert.Equal(new[] { "Counting Zoo", "Color Lab" }, data.viewBlocks[2].appList.Select(a => a.name));
		Assert.Equal("new", data.viewBlocks[2].appList[1].badgeURL);
		Assert.Equal(data.panelTitleColor, data.viewBlocks[4].panelTitleColor);
		Assert.EndsWith("badge.png", data.moreAppsButtonBadgeURL);
		Assert.Equal(data.headerColor, data.headerObject.GetComponent<Renderer>().sharedMaterial.color);
		Assert.Equal(data.backgroundColor, data.backgroundObject.GetComponent<Renderer>().sharedMaterial.color);
	}

	[Fact]
	public void TextThatIsNotJsonOrLacksBlocksLeavesTheCatalogueUnfinished()
	{
		Game game = Trampoline(false);
		JSONToData json = game.Find<JSONToData>();
		MoreAppsData data = game.Find<MoreAppsData>();
		// Text that is not JSON leaves no blocks and the catalogue unfinished.
		json.CreateMoreAppsDataFromJSONString("<html>not found</html>");
		Assert.False(data.hasFinishedPopulatingData);
		Assert.Empty(data.viewBlocks);
		// JSON with colours but no blocks still applies the colours, yet the catalogue stays
		// unfinished.
		json.CreateMoreAppsDataFromJSONString("{\"header_color\":\"000000\",\"background_color\":\"FFFFFF\",\"panel_title_color\":\"808080\"}");
		Assert.False(data.hasFinishedPopulatingData);
		Assert.Equal(new Color(0, 0, 0), data.headerColor);
	}

	[Fact]
	public void TheLocalizationAnswerFillsTheStationsAndTheirLogoUrls()
	{
		Game game = Trampoline().Do("wait 0.2");
		LocalizationData data = game.Find<LocalizationData>();
		Assert.Equal(("US", "NY", "10001"), (data.country, data.state, data.zipcode));
		Assert.Equal(new[] { "wabc", "kcbs" }, data.stations.Select(s => s.callLetters));
		// The logo URL is built from the upper-cased call letters, so "kcbs" gives a file named
		// KCBS.png.
		Assert.Equal("http://image.broadcaster.example/station-images/apps/bw/KCBS.png", data.stations[1].imageURL);
		Assert.True(data.hasDownloadedStationTexture);
		Texture logo = data.stationLogoObject.GetComponent<Renderer>().material.mainTexture;
		// The downloaded logo texture keeps the station name WABC and its 64 × 32 size.
		Assert.Equal(("WABC", 64, 32), (logo.name, logo.width, logo.height));
	}

	/// <summary>
	/// The width-to-height ratio picks the bucket: 1500x1000 (1.5) is Three_Two, but 1510x1000
	/// (1.51) already falls in Sixteen_Ten, each with its own orthographic size.
	/// </summary>
	[Theory]
	[InlineData("2000x1000", AspectRatio.Two_One, 5.5f)]
	[InlineData("1500x1000", AspectRatio.Three_Two, 6.25f)]
	[InlineData("1510x1000", AspectRatio.Sixteen_Ten, 5.85f)]
	[InlineData("1000x1000", AspectRatio.Square, 9.5f)]
	[InlineData("720x1280", AspectRatio.Nine_Sixteen, 16.5f)]
	[InlineData("500x1000", AspectRatio.One_Two, 18.5f)]
	public void TheCameraTakesItsAspectRatioAndSizeFromTheScreen(string screen, AspectRatio ratio, float size)
	{
		Game game = Trampoline(false, screen);
		Assert.Equal(ratio, UICamera.aspectRatio);
		Assert.Equal(ScreenType.Phone, UICamera.screenType);
		Assert.Equal(size, game.Find<UICamera>().GetComponent<Camera>().orthographicSize);
	}

	[Fact]
	public void TheSplashTweensTheLogosAndOpensTheTitleScreenWithTheStationLogo()
	{
		Game game = Trampoline().Do("wait 2.6");
		SplashScreen splash = game.Find<SplashScreen>();
		// Positions and scales grow by 1280/720 ≈ 1.778, so the logo sits at about −455.1 and the
		// station logo scale is about 0.756.
		Assert.Equal(-256 * 1280f / 720, splash.velvatixLogo.transform.position.x, 1);
		Assert.Equal(0.85f * 0.5f * 1280f / 720, splash.stationLogo.transform.localScale.x, 2);
		Assert.Equal(-1, splash.screenFade.fadeDirection);
		game.Do("wait 2");
		Assert.Equal(ScreenFade.FadeDirection.In, splash.screenFade.fadeDirection);
		// The title screen has not opened at 4.6 s and has by 6.6 s.
		Assert.False(game.Printed("title-screen"));
		game.Do("wait 2");
		Assert.True(game.Printed("[scene] title-screen"));
	}

	[Fact]
	public void WithoutTheLogoTheSplashFadesAndOpensTheTitleScreenSooner()
	{
		// Without the server, the logo never moves from x = 0, the fade is in by 1.6 s, and the
		// title screen opens between 3.4 s and 3.7 s.
		Game game = Trampoline(false).Do("wait 1.6");
		SplashScreen splash = game.Find<SplashScreen>();
		Assert.Equal(ScreenFade.FadeDirection.In, splash.screenFade.fadeDirection);
		Assert.Equal(0, splash.velvatixLogo.transform.position.x);
		game.Do("wait 1.8");
		Assert.False(game.Printed("title-screen"));
		game.Do("wait 0.3");
		Assert.True(game.Printed("[scene] title-screen"));
	}

	[Fact]
	public void TheLibraryGateLogsItsEventsAndOpensItsUrl()
	{
		Game game = Trampoline(false).Do("click VELVATIX.Trampoline.ParentsGate.Push");
		Assert.True(game.Printed("[analytics] event Trampoline_Unity_Test_App / Parent_Gate / Open"));
		VELVATIX.Trampoline.ParentsGate gate = game.Find<VELVATIX.Trampoline.ParentsGate>();
		string text = gate.instructionText.text;
		var tokens = new[] { gate.leftToken, gate.centerToken, gate.rightToken };
		var token = tokens.Single(t => text.Contains(t.tokenType.ToString().ToLower()));
		// The instruction names a token and a corner: "left" maps to x = 100, otherwise 1180, and
		// "top" to y = 650, otherwise 70.
		float x = text.Contains("left") ? 100 : 1180, y = text.Contains("top") ? 650 : 70;
		Vector3 from = token.transform.position;
		// Dropping the token at the mirrored x, 1280 − x, is the wrong corner, so the gate logs
		// Fail and stays Pushed.
		game.Do("drag " + from.x + " " + from.y + " " + (1280 - x) + " " + y);
		Assert.True(game.Printed("Parent_Gate / Fail"));
		Assert.Equal(VELVATIX.Trampoline.ParentsGate.State.Pushed, VELVATIX.Trampoline.ParentsGate.state);

		// A failed try gives a new instruction, so the token and corner are read again.
		text = gate.instructionText.text;
		token = tokens.Single(t => text.Contains(t.tokenType.ToString().ToLower()));
		x = text.Contains("left") ? 100 : 1180;
		y = text.Contains("top") ? 650 : 70;
		from = token.transform.position;
		// Dropping at the named corner logs Pass, prints the URL and moves the gate to Pulled.
		game.Do("drag " + from.x + " " + from.y + " " + x + " " + y);
		Assert.True(game.Printed("Parent_Gate / Pass"));
		Assert.True(game.Printed("[url] https://apps.example/"));
		Assert.Equal(VELVATIX.Trampoline.ParentsGate.State.Pulled, VELVATIX.Trampoline.ParentsGate.state);
	}
}
