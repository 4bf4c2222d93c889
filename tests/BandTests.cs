using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BandTests
{
	static MoffPlugin Plugin(List<string> heard)
	{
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
		Assert.Equal(new[] { "shake b" }, heard);
	}

	[Fact]
	public void UnknownAttitudesReadAsBase()
	{
		Assert.Equal(MoffPlugin.ArmVerticalAttitudeType.BaseDown, MoffPlugin.StringForArmVerticalAttitudeValue("BaseDown"));
		Assert.Equal(MoffPlugin.ArmVerticalAttitudeType.Base, MoffPlugin.StringForArmVerticalAttitudeValue("Sideways"));
		Assert.Equal(MoffPlugin.ArmHorizontalAttitudeType.Right, MoffPlugin.StringForArmHorizontalAttitudeValue("Right"));
		Assert.Equal(MoffPlugin.ArmHorizontalAttitudeType.Base, MoffPlugin.StringForArmHorizontalAttitudeValue(null));
	}

	[Fact]
	public void ABandOutOfRangeTimesOutAfterTenSeconds()
	{
		MoffPlugin plugin = Plugin(new List<string>());
		bool timedOut = false, connected = false;
		plugin.MoffConnectTimeOut += () => timedOut = true;
		plugin.MoffConnectFinish += s => connected = true;
		plugin.MoffConnectFunction("band-A,band-Z", "right");
		Engine.Run(9.9f);
		Assert.False(timedOut);
		Engine.Run(0.2f);
		Assert.True(timedOut);
		Assert.False(connected);
	}
}
