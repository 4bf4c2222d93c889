using UnityEngine;

namespace VELVATIX.Trampoline
{
	/// <summary>
	/// The More Apps views that MoreAppsData and its blocks hold; nothing reads them yet.
	/// </summary>
	public class MoreAppsButton : MonoBehaviour
	{
	}

	public class LargeFeatureView : MonoBehaviour
	{
	}

	public class SplitFeatureView : MonoBehaviour
	{
	}

	public class PanelView : MonoBehaviour
	{
	}

	public class AppIconView : MonoBehaviour
	{
	}
}
