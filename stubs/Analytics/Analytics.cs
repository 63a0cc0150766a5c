// Stand-in for Unity Analytics (UnityEngine.Analytics): sends nothing; each custom event is logged
// and kept in SentEvents for the host to inspect. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		InvalidData,
	}

	public static class Analytics
	{
		/// <summary>Every custom event, in order: its name and a copy of its data (null when none).</summary>
		public static List<KeyValuePair<string, IDictionary<string, object>>> SentEvents =
			new List<KeyValuePair<string, IDictionary<string, object>>>();

		static Analytics()
		{
			EngineLoop.OnReset += () => { SentEvents.Clear(); };
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName))
				return AnalyticsResult.InvalidData;
			IDictionary<string, object> copy = eventData != null ? new Dictionary<string, object>(eventData) : null;
			SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, copy));
			Console.Out.WriteLine("Analytics: " + customEventName + (copy != null ? " " + string.Join(", ", copy.Select(pair => pair.Key + "=" + pair.Value)) : string.Empty));
			return AnalyticsResult.Ok;
		}
	}
}
