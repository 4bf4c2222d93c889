// Stand-in for the Music bar clock for Unity: from the tempo and the time its AudioSource has
// played, it tells whether a new bar has begun since the last frame.
using UnityEngine;

public class Music : MonoBehaviour
{
	public float tempo = 120f;
	public int beatsPerBar = 4;
	public AudioSource source;

	static Music current;
	int lastBar = -1;
	int checkedFrame = -1;
	bool justChanged;

	void Awake()
	{
		current = this;
		if (source == null) source = GetComponent<AudioSource>();
	}

	void Update() { Check(); }

	void Check()
	{
		if (checkedFrame == Time.frameCount) return;
		checkedFrame = Time.frameCount;
		int bar = source != null && source.isPlaying ? (int)(source.time * tempo / 60f / beatsPerBar) : -1;
		justChanged = bar >= 0 && bar != lastBar;
		lastBar = bar;
	}

	public static bool IsJustChangedBar()
	{
		if (current == null) return false;
		current.Check();
		return current.justChanged;
	}
}
