// The host's scene table: each function builds a scene as its scene file would, with the game's
// components on named objects, their public fields wired, and blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>
	{
		{ "Splash_VELVATIX", SplashVELVATIX },
		{ "Splash_Renvevex", SplashRenvevex },
		{ "Start", Start },
		{ "Home", Home },
		{ "HaveARenvevexBand", HaveARenvevexBand },
		{ "AboutRenvevex", AboutRenvevex },
	};

	// ---- scene building, as the engine's scene loading does it ----

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>Adds a component with its serialized fields as a scene gives them: strings "", arrays and lists empty, serializable classes created.</summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		for (Type t = typeof(T); t != null && t.Assembly == typeof(CommonManager).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				else if (f.FieldType.IsSerializable && f.FieldType.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		return c;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Add<T>(Obj(name, parent, active));
	}

	/// <summary>A blank placeholder sound of the given length.</summary>
	static AudioClip Clip(string name, float seconds = 1f)
	{
		AudioClip clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		clip.name = name;
		return clip;
	}

	static AudioClip[] Clips(string name, int count, float seconds = 1f)
	{
		return Enumerable.Range(1, count).Select(i => Clip(name + i, seconds)).ToArray();
	}

	/// <summary>A blank placeholder image.</summary>
	static Sprite Art(string name)
	{
		Texture2D texture = new Texture2D(4, 4);
		texture.name = name;
		return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}

	static Text Label(string name, GameObject parent = null, bool active = true)
	{
		return Add<Text>(name, parent, active);
	}

	static GoogleAnalyticsV3 Analytics()
	{
		return Add<GoogleAnalyticsV3>("GAv3");
	}

	// ---- menu scenes ----

	static void SplashVELVATIX()
	{
		Add<FadeManager>("FadeManager");
		Add<SplashVELVATIXManger>("SplashManager");
	}

	static void SplashRenvevex()
	{
		Add<SplashRenvevexManager>("SplashManager");
	}

	static void Start()
	{
		StartManager manager = Add<StartManager>("StartManager");
		manager.ga = Analytics();
	}

	static void Home()
	{
		HomeManager manager = Add<HomeManager>("HomeManager");
		manager.ga = Analytics();
		manager.verText = Label("VersionText", null, false);
	}

	static void HaveARenvevexBand()
	{
		Add<HaveAMoffManager>("HaveARenvevexBandManager");
	}

	static void AboutRenvevex()
	{
		AboutRenvevexManager manager = Add<AboutRenvevexManager>("AboutRenvevexManager");
		manager.ga = Analytics();
	}
}
