// Stand-in for iTween (a tweening library for Unity): MoveTo and ScaleTo move or scale an object
// over the given time with the named easing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	bool scale;
	float duration, elapsed;
	string easeType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, (Vector3)args["position"], false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, (Vector3)args["scale"], true); }

	/// <summary>
	/// Keys other than time and easetype, such as delay or oncomplete, are ignored in this stub,
	/// where iTween honours them.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Vector3 to, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.from = scale ? target.transform.localScale : target.transform.position;
		tween.to = to;
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easetype") ? ((string)args["easetype"]).ToLowerInvariant() : "easeoutexpo";
	}

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "linear": return t;
			case "easeinquad": return t * t;
			case "easeoutquad": return -t * (t - 2);
			case "easeinoutquad": return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case "easeoutexpo": return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default: return t;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / duration);
		Vector3 value = from + (to - from) * Ease(easeType, t);
		if (scale) transform.localScale = value; else transform.position = value;
		if (t >= 1) Destroy(this);
	}
}
