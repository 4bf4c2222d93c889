// Stand-in for the wrist band and its Android library (a Bluetooth motion sensor). Bands in range
// come from BAND_UUIDS; motion comes from the host's band commands. Answers go back by message to
// the object named "MoffPlugin" on the next frame, in the raw layouts that MoffPlugin takes apart:
// field 1 of each motion message is the sample's time in milliseconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class BandLibrary
	{
		static bool bluetoothOn = true;
		static readonly HashSet<string> poweredOff = new HashSet<string>();
		static readonly List<string> connected = new List<string>();

		static IEnumerable<string> InRange
		{
			get
			{
				string list = Environment.GetEnvironmentVariable("BAND_UUIDS") ?? "";
				return list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0 && bluetoothOn && !poweredOff.Contains(s));
			}
		}

		internal static void Reset()
		{
			bluetoothOn = true;
			poweredOff.Clear();
			connected.Clear();
			heading.Clear();
		}

		static void Send(string method, string message, int frames = 1)
		{
			Engine.Later(() =>
			{
				GameObject plugin = GameObject.Find("MoffPlugin");
				if (plugin != null) plugin.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
			}, frames);
		}

		static string Stamp(string uuid) { return uuid + "," + ((int)(Time.time * 1000)).ToString(CultureInfo.InvariantCulture); }
		static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

		// ---- the library's Java methods ----

		public object init(object[] args) { return null; }
		public object start(object[] args) { return null; }
		public object setMotionDetectors(object[] args) { return null; }
		public object setInitialHeadingOffset(object[] args) { return null; }
		public object isBluetoothPoweredOn(object[] args) { return bluetoothOn; }

		public object scan(object[] args)
		{
			Send("deviceListCallBack", "[" + string.Join(", ", InRange) + "]");
			return null;
		}

		public object startConnectDevices(object[] args) { return Connect((string)args[0]); }
		public object tryToConnectMoff(object[] args) { return Connect((string)args[0]); }

		static object Connect(string uuids)
		{
			foreach (string uuid in uuids.Split(',').Where(u => InRange.Contains(u)))
			{
				if (!connected.Contains(uuid)) connected.Add(uuid);
				Send("onConnectedCallBack", uuid);
			}
			return null;
		}

		public object disconnect(object[] args)
		{
			foreach (string uuid in connected.ToList()) Drop(uuid);
			return null;
		}

		static void Drop(string uuid)
		{
			connected.Remove(uuid);
			Send("onDisconnectedCallBack", uuid);
		}

		// ---- the host's commands ----

		public static void Bluetooth(bool on)
		{
			bluetoothOn = on;
			if (!on) foreach (string uuid in connected.ToList()) Drop(uuid);
		}

		public static void Power(string uuid, bool on)
		{
			if (on) { poweredOff.Remove(uuid); return; }
			poweredOff.Add(uuid);
			if (connected.Contains(uuid)) Drop(uuid);
		}

		/// <summary>The first band that was powered off.</summary>
		public static string PoweredOff() { return poweredOff.FirstOrDefault(); }

		/// <summary>The connected band a command means: the one named, else the first.</summary>
		public static string Connected(string uuid)
		{
			return uuid != null ? connected.FirstOrDefault(u => u == uuid) : connected.FirstOrDefault();
		}

		static readonly Dictionary<string, float> heading = new Dictionary<string, float>();

		/// <summary>
		/// A hard swing over three frames: acceleration past 1.5 g with the magnitude event, the band
		/// turning 80 degrees about its z axis, then the band at rest (1 g, no turn).
		/// </summary>
		public static void Swing(string uuid)
		{
			heading.TryGetValue(uuid, out float start);
			heading[uuid] = start + 80f;
			Send("onAccelCallBack", Stamp(uuid) + "," + F(2.0f) + "," + F(0.5f) + "," + F(0.2f));
			Send("onDetectMagnitudeCallBack", Stamp(uuid) + "," + F(2.0f) + "," + F(0f));
			for (int step = 1; step <= 3; step++)
			{
				Quaternion q = Quaternion.Euler(0, 0, start + Math.Min(step, 2) * 40f);
				Send("onQuaternionCallBack", Stamp(uuid) + "," + F(q.x) + "," + F(q.y) + "," + F(q.z) + "," + F(q.w), step);
			}
			Send("onAccelCallBack", Stamp(uuid) + "," + F(0f) + "," + F(0f) + "," + F(1f), 3);
		}

		/// <summary>A sensor update whose last two fields are the arm's vertical and horizontal attitude.</summary>
		public static void Pose(string uuid, string vertical, string horizontal)
		{
			// The arm's pitch and yaw in degrees for each attitude name; the band lies still in that pose.
			string[] names = { "Up", "BaseUp", "Base", "BaseDown", "Down", "Left", "LeftMiddle", "RightMiddle", "Right" };
			float[] angles = { 90, 45, 0, -45, -90, -90, -45, 45, 90 };
			float pitch = Array.IndexOf(names, vertical) is int v && v >= 0 && v < 5 ? angles[v] : 0;
			float yaw = Array.IndexOf(names, horizontal) is int h && h >= 5 ? angles[h] : 0;
			heading.TryGetValue(uuid, out float roll);
			Quaternion q = Quaternion.Euler(-pitch, yaw, roll);
			float p = pitch * Mathf.Deg2Rad, y = yaw * Mathf.Deg2Rad;
			string arm = F(Mathf.Sin(y) * Mathf.Cos(p)) + " " + F(Mathf.Sin(p)) + " " + F(Mathf.Cos(y) * Mathf.Cos(p));
			Send("onSensorUpdateCallBack", Stamp(uuid) + "," + F(q.x) + " " + F(q.y) + " " + F(q.z) + " " + F(q.w) + ",0 0 1,0 0 0,"
				+ F(pitch) + " " + F(yaw) + " " + F(roll) + ",0 0 0," + arm + "," + arm + "," + vertical + "," + horizontal);
		}

		public static void Button(string uuid)
		{
			Send("onControlButtonPressedCallBack", Stamp(uuid) + ",1");
		}
	}
}
