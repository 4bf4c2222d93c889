// Stand-in for the Unity engine's media and rendering parts: audio (timed in simulated seconds),
// the microphone (reads the WAV file named by MIC_INPUT), WWW, textures, sprites, renderers,
// cameras and box-collider raycasts, the Animator's parameters and clip events, and immediate GUI.
// Nothing is drawn; every component holds its values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float[] data;
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public int samples { get { return data.Length / channels; } }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}
		public bool GetData(float[] buffer, int offsetSamples)
		{
			Array.Copy(data, offsetSamples * channels, buffer, 0, Math.Min(buffer.Length, data.Length - offsetSamples * channels));
			return true;
		}

		/// <summary>Reads a 16-bit PCM WAV file.</summary>
		internal static AudioClip FromWav(string name, byte[] bytes)
		{
			int pos = 12, channels = 1, rate = 44100;
			while (pos + 8 <= bytes.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(bytes, pos, 4);
				int size = BitConverter.ToInt32(bytes, pos + 4);
				if (id == "fmt ")
				{
					channels = BitConverter.ToInt16(bytes, pos + 10);
					rate = BitConverter.ToInt32(bytes, pos + 12);
				}
				else if (id == "data")
				{
					size = Math.Min(size, bytes.Length - pos - 8);
					AudioClip clip = Create(name, size / 2 / channels, channels, rate, false);
					for (int i = 0; i < size / 2; i++) clip.data[i] = BitConverter.ToInt16(bytes, pos + 8 + i * 2) / 32768f;
					return clip;
				}
				pos += 8 + size + (size & 1);
			}
			throw new InvalidDataException("not a PCM WAV file");
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;
		[NonSerialized] float pausedAt = -1f;
		[NonSerialized] float oneShotEnd;

		float Played { get { return (Time.time - startTime) * Math.Abs(pitch); } }
		bool ClipPlaying { get { return playing && clip != null && (loop || Played < clip.length); } }
		/// <summary>Playing its clip, or a one-shot that has not ended.</summary>
		public bool isPlaying { get { return ClipPlaying || Time.time < oneShotEnd; } }
		/// <summary>Seconds into the clip.</summary>
		public float time { get { return ClipPlaying ? (loop ? Played % clip.length : Played) : Math.Max(pausedAt, 0f); } }

		/// <summary>Plays the clip, from where it was paused if it was.</summary>
		public void Play()
		{
			if (clip == null || !Playable()) return;
			float from = Math.Max(pausedAt, 0f);
			playing = true;
			startTime = Time.time - from / Math.Abs(pitch);
			pausedAt = -1f;
			Engine.Print("[sound] " + gameObject.name + " plays " + clip.name + (pitch != 1f ? " at pitch " + pitch.ToString("0.0") : "")
				+ (from > 0f ? " from " + from.ToString("0.00") + " s" : ""));
		}
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null || !Playable()) return;
			oneShotEnd = Math.Max(oneShotEnd, Time.time + oneShot.length / Math.Abs(pitch));
			Engine.Print("[sound] " + gameObject.name + " plays " + oneShot.name + " once");
		}
		bool Playable()
		{
			if (enabled && gameObject.activeInHierarchy) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}
		public void Pause()
		{
			if (!ClipPlaying) return;
			pausedAt = time;
			playing = false;
			Engine.Print("[sound] " + gameObject.name + " paused");
		}
		public void Stop()
		{
			if (isPlaying) Engine.Print("[sound] " + gameObject.name + " stopped");
			playing = false;
			oneShotEnd = 0f;
			pausedAt = -1f;
		}
	}

	public static class Microphone
	{
		static AudioClip recording;
		static float startTime;

		/// <summary>
		/// The device name and the loop flag are ignored, and the clip stays silent while
		/// recording; its samples are filled in only by End. Unity instead writes samples into the
		/// clip as they arrive.
		/// </summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			startTime = Time.time;
			return recording;
		}

		/// <summary>Stops recording: the clip holds what the microphone heard from Start until now.</summary>
		public static void End(string deviceName)
		{
			if (recording == null) return;
			string path = Environment.GetEnvironmentVariable("MIC_INPUT");
			int heard = Math.Min(recording.samples, (int)((Time.time - startTime) * recording.frequency));
			if (!string.IsNullOrEmpty(path))
			{
				AudioClip input = AudioClip.FromWav("input", File.ReadAllBytes(path));
				for (int i = 0; i < heard; i++)
				{
					int source = (int)((long)i * input.frequency / recording.frequency);
					if (source >= input.samples) break;
					recording.data[i] = input.data[source * input.channels];
				}
			}
			recording = null;
		}
	}

	public class WWW
	{
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		readonly string url;
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>
		/// The request runs to its end inside the constructor, blocking the caller, and isDone is
		/// always true. Unity's WWW downloads in the background and reports isDone as false until
		/// the download ends.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file:"))
				{
					bytes = File.ReadAllBytes("/" + Uri.UnescapeDataString(url.Substring(5).TrimStart('/')));
					return;
				}
				Uri uri = new Uri(url);
				// Every host goes to WWW_HOST, with the original host name as the first path segment.
				string target = Environment.GetEnvironmentVariable("WWW_HOST");
				string address = string.IsNullOrEmpty(target) ? url : "http://" + target + "/" + uri.Host + uri.PathAndQuery;
				HttpResponseMessage response = client.GetAsync(address).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>
		/// Only 16-bit PCM WAV data is decoded here, unlike Unity, which also reads other audio
		/// formats.
		/// </summary>
		public AudioClip audioClip { get { return error == null ? AudioClip.FromWav(Path.GetFileNameWithoutExtension(url), bytes) : null; } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
				if (bytes != null) t.LoadImage(bytes);
				return t;
			}
		}
	}

	public enum TextureFormat { RGB24, RGBA32, ARGB32 }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// ReadPixels and Apply do nothing here, unlike Unity, where ReadPixels copies pixels from
		/// the screen and Apply uploads changed pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		/// <summary>Takes the size from a PNG header; the pixels stay blank.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted; JPG data, which Unity's LoadImage also decodes, returns
			// false and leaves the size unchanged.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			pixels = new Color[width * height];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot are ignored here, unlike Unity, where they choose the part of the
			// texture shown and the sprite's origin.
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		public Material sharedMaterial = new Material();
		/// <summary>The renderer's own copy, made on first use as the engine does.</summary>
		public Material material
		{
			get
			{
				if (own == null) { own = new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color, mainTexture = sharedMaterial.mainTexture }; sharedMaterial = own; }
				return own;
			}
			set { own = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public float distance;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>Every enabled box collider on an active object that the ray passes through, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			// The ray's direction and the boxes' rotation are ignored, and colliders other than
			// BoxCollider are never hit, unlike Unity's RaycastAll.
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
				foreach (BoxCollider box in go.components.OfType<BoxCollider>())
				{
					if (!box.enabled) continue;
					Vector3 c = box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
					Vector3 s = Vector3.Scale(box.transform.lossyScale, box.size) / 2;
					// Orthographic rays run along z: the point hits when it lies inside the box's x and y extent.
					if (Math.Abs(ray.origin.x - c.x) <= Math.Abs(s.x) && Math.Abs(ray.origin.y - c.y) <= Math.Abs(s.y))
						hits.Add(new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, c.z - Math.Abs(s.z)), distance = c.z - Math.Abs(s.z) - ray.origin.z });
				}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		/// <summary>Orthographic projection: the screen's height spans twice orthographicSize world units.</summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			// The orthographic flag is not read: the projection is orthographic even when the flag
			// is false, unlike Unity, which then projects in perspective.
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z), Vector3.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z - p.z);
		}
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>Clip data: the method each clip event calls, when, and after which trigger (null: after enable).</summary>
		public List<ClipEvent> events = new List<ClipEvent>();
		[NonSerialized] readonly List<KeyValuePair<float, string>> pending = new List<KeyValuePair<float, string>>();

		public class ClipEvent
		{
			public string afterTrigger;
			public float seconds;
			public string method;
		}

		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetTrigger(string name)
		{
			Engine.Print("[animator] " + gameObject.name + " " + name + " triggered");
			Schedule(name);
		}
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

		void Set(string name, object value)
		{
			if (parameters.TryGetValue(name, out object old) && old.Equals(value)) return;
			parameters[name] = value;
			Engine.Print("[animator] " + gameObject.name + " " + name + " = " + value);
		}

		void Schedule(string trigger)
		{
			foreach (ClipEvent e in events.Where(e => e.afterTrigger == trigger))
				pending.Add(new KeyValuePair<float, string>(Time.time + e.seconds, e.method));
		}

		void OnEnable() { pending.Clear(); Schedule(null); }

		void Update()
		{
			foreach (var e in pending.Where(p => p.Key <= Time.time).ToList())
			{
				pending.Remove(e);
				gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
