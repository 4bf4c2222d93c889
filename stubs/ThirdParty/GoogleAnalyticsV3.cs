// Stand-in for the Google Analytics plug-in for Unity (GoogleAnalyticsV3, EventHitBuilder), an
// analytics service: each hit is printed instead of sent.
using UnityEngine;

public class EventHitBuilder
{
	internal string category, action, label;
	internal long value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Engine.Print("[analytics] screen \"" + title + "\"");
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Engine.Print("[analytics] event " + builder.category + " / " + builder.action
			+ (builder.label != null ? " / " + builder.label : "") + (builder.value != 0 ? " / " + builder.value : ""));
	}
}
