// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject,
// AndroidJavaRunnable). It knows two Java classes: the player class, whose current activity runs
// runnables at once, and the band library that MoffPlugin creates, which is BandLibrary below.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		readonly object target;

		public AndroidJavaObject(string className, params object[] args)
		{
			switch (className)
			{
				case "com.unity3d.player.UnityPlayer": target = null; break;
				case "mobi.moff.moffunityplugin.MoffLib": target = new BandLibrary(); break;
				default: throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
		}
		internal AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			var method = target.GetType().GetMethod(methodName);
			if (method == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			object result = method.Invoke(target, new object[] { args });
			return result == null ? default(T) : (T)result;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName != "currentActivity") throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			return (T)(object)new AndroidJavaObject(new Activity());
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The Android activity: runnables posted to its UI thread run at once.</summary>
	class Activity
	{
		public object runOnUiThread(object[] args) { ((AndroidJavaRunnable)args[0])(); return null; }
		public object getApplicationContext(object[] args) { return new AndroidJavaObject(this); }
	}
}
