/*
 * Checks MoffPlugin, which turns the band's comma-separated callback strings into C# events. The
 * cases cover which fields each event passes on, when a shake is heard, how unknown attitude names
 * are read, the ten-second connect timeout, and that numbers parse the same under a German locale.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BandTests
{
	static MoffPlugin Plugin(List<string> heard)
	{
		// Loads the Start scene with one band, band-A, available and adds a fresh plugin. Each
		// handler prefixes what it hears with a tag, so one list keeps the order of all events.
		new Game(null, "band-A").Do("load Start");
		MoffPlugin plugin = new GameObject("MoffPlugin").AddComponent<MoffPlugin>();
		plugin.MoffAccel += s => heard.Add("accel " + s);
		plugin.MoffQuaternion += s => heard.Add("quaternion " + s);
		plugin.MoffDetectMagnitude += s => heard.Add("magnitude " + s);
		plugin.MoffPushDeviceSwitch += s => heard.Add("switch " + s);
		plugin.MoffDetectVerticalMotion += s => heard.Add("vertical " + s);
		plugin.MoffDetectArmAttitudeChanged += s => heard.Add("attitude " + s);
		plugin.AccelQuaternion += s => heard.Add("accelquaternion " + s);
		plugin.MoffShake += s => heard.Add("shake " + s);
		return plugin;
	}

	[Fact]
	public void CallbacksDropTheFieldsTheirListNames()
	{
		var heard = new List<string>();
		MoffPlugin plugin = Plugin(heard);
		plugin.onAccelCallBack("b,t,0.1,0.2,0.3");
		plugin.onQuaternionCallBack("b,t,1,2,3,4");
		plugin.onDetectMagnitudeCallBack("b,t,2,x,3");
		plugin.onControlButtonPressedCallBack("b,t,1");
		plugin.onDetectVerticalMotionCallBack("b,t,u,Up");
		plugin.onDetectArmAttitudeChangedCallbBack("b,t,u,v,Base,Left");
		plugin.onAccelQuaternionCallBack("b,t,1,2,3,x,y,4");
		// The second field is dropped from every string, and magnitude and accelquaternion drop
		// one more field: b,t,2,x,3 becomes b,2,3.
		Assert.Equal(new[] { "accel b,0.1,0.2,0.3", "quaternion b,1,2,3,4", "magnitude b,2,3", "switch b,1",
			"vertical b,Up", "attitude b,Base,Left", "accelquaternion b,1,2,3,4" }, heard);
	}

	[Fact]
	public void AShakeNeedsAnAccelerationOfOneAndAHalf()
	{
		var heard = new List<string>();
		MoffPlugin plugin = Plugin(heard);
		plugin.ShakeCallBack("b,1.4,0.5,0");
		plugin.ShakeCallBack("b,1.2,0.9,0");
		// Only the first of the two samples raises MoffShake.
		Assert.Equal(new[] { "shake b" }, heard);
	}

	[Fact]
	public void UnknownAttitudesReadAsBase()
	{
		Assert.Equal(MoffPlugin.ArmVerticalAttitudeType.BaseDown, MoffPlugin.StringForArmVerticalAttitudeValue("BaseDown"));
		Assert.Equal(MoffPlugin.ArmVerticalAttitudeType.Base, MoffPlugin.StringForArmVerticalAttitudeValue("Sideways"));
		Assert.Equal(MoffPlugin.ArmHorizontalAttitudeType.Right, MoffPlugin.StringForArmHorizontalAttitudeValue("Right"));
		// A null name reads as Base as well.
		Assert.Equal(MoffPlugin.ArmHorizontalAttitudeType.Base, MoffPlugin.StringForArmHorizontalAttitudeValue(null));
	}

	[Fact]
	public void ABandOutOfRangeTimesOutAfterTenSeconds()
	{
		MoffPlugin plugin = Plugin(new List<string>());
		bool timedOut = false;
		var connected = new List<string>();
		plugin.MoffConnectTimeOut += () => timedOut = true;
		plugin.MoffConnectFinish += s => connected.Add(s);
		// With no band named yet, the connect reports an error.
		plugin.MoffConnectFunction();
		Assert.Equal(new[] { "error" }, connected);
		// band-Z is not among the bands this game was made with, so this connect never finishes
		// and the timeout fires between 9.9 and 10.1 seconds.
		plugin.MoffConnectFunction("band-A,band-Z", "right");
		Engine.Run(9.9f);
		Assert.False(timedOut);
		Engine.Run(0.2f);
		Assert.True(timedOut);
		Assert.Equal(new[] { "error" }, connected);
		// The band that never answered does not hold back the next connect.
		plugin.MoffConnectFunction("band-A", "right");
		Engine.Run(0.1f);
		Assert.Equal(new[] { "error", "band-A" }, connected);
	}

	[Fact]
	public void SensorNumbersReadTheSameInALocaleWithADecimalComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, while the sensor strings use points; the old culture
		// is restored in finally so later tests run as before.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Game game = new Game(null, "band-A").Do("load Dance");
			var shakes = new List<string>();
			game.Find<MoffPlugin>().MoffShake += s => shakes.Add(s);
			game.Find<MoffPlugin>().ShakeCallBack("b,1.4,0.5,0");
			Assert.Empty(shakes);
			game.Find<DanceManager>().Accel("b,1,0.5,0.5");
			Assert.False(game.Find<DanceManager>().shakeStateFreeze);
			PinataManager pinata = game.Do("load Pinata").Find<PinataManager>();
			pinata.QuaternionUpdate("b,0,0,0.342,0.94");
			// A 40 degree turn about z: a yaw of 0.70 rad.
			Assert.InRange(pinata.euler.x, 0.69f, 0.71f);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
