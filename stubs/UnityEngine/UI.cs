// Stand-in for the Unity engine's UI components (UnityEngine.UI): they hold their values; nothing
// is drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
