// Stand-in for the Flash-animation player for Unity (pumpkin.swf): a clip plays from when it is made,
// its frames 1..total advance at its frame rate, and it loops or stops on its last frame as its data says.
using UnityEngine;

namespace pumpkin.swf
{
	public class MovieClip
	{
		internal int totalFrames;
		internal float frameRate;
		internal bool loop;
		int currentFrame = 1;
		float elapsed;
		public bool isPlaying { get; private set; } = true;

		public MovieClip(int totalFrames, float frameRate, bool loop)
		{
			this.totalFrames = totalFrames;
			this.frameRate = frameRate;
			this.loop = loop;
		}

		int Clamp(int frame) { return frame < 1 ? 1 : frame > totalFrames ? totalFrames : frame; }
		public int getCurrentFrame() { return currentFrame; }
		public int getTotalFrames() { return totalFrames; }
		public void stop() { isPlaying = false; }
		public void play() { isPlaying = true; }
		public void gotoAndStop(int frame) { currentFrame = Clamp(frame); elapsed = 0; isPlaying = false; }
		public void gotoAndPlay(int frame) { currentFrame = Clamp(frame); elapsed = 0; isPlaying = true; }
		internal MovieClip Copy() { return (MovieClip)MemberwiseClone(); }

		internal void Advance(float seconds)
		{
			if (!isPlaying) return;
			elapsed += seconds;
			while (isPlaying && elapsed + 1e-4f >= 1f / frameRate)
			{
				elapsed -= 1f / frameRate;
				if (currentFrame < totalFrames) currentFrame++;
				else if (loop) currentFrame = 1;
				else isPlaying = false;
			}
		}
	}
}

/// <summary>Plays its movieClip while its object is active.</summary>
public class MovieClipBehaviour : MonoBehaviour
{
	public pumpkin.swf.MovieClip movieClip = new pumpkin.swf.MovieClip(1, 30f, true);

	/// <summary>Each copy made by Instantiate plays a clip of its own, not the original's.</summary>
	void Awake()
	{
		movieClip = movieClip.Copy();
	}

	void Update()
	{
		movieClip.Advance(Time.deltaTime);
	}
}
