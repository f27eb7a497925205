// Stand-in for the analytics plug-in (GoogleAnalyticsV3, EventHitBuilder): logs each hit.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { Debug.Log("Analytics: session started"); }

	/// <summary>
	/// Only logs the hit here; the real plug-in sends it to Google Analytics.
	/// </summary>
	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("Analytics: " + builder.category + " / " + builder.action + " / " + builder.label + " / " + builder.value);
	}
}

public class EventHitBuilder
{
	public string category, action, label;
	public long value;

	public EventHitBuilder SetEventCategory(string category) { this.category = category; return this; }
	public EventHitBuilder SetEventAction(string action) { this.action = action; return this; }
	public EventHitBuilder SetEventLabel(string label) { this.label = label; return this; }
	public EventHitBuilder SetEventValue(long value) { this.value = value; return this; }
}
