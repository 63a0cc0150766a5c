// Stand-in for the Wwise sound engine API (AkSoundEngine): plays nothing, only records what the game
// asked for. Event ids stay as the numbers the game passes. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
	/// <summary>Posted events in order: a numeric id as its decimal text, or the event name.</summary>
	public static List<string> Posted = new List<string>();
	/// <summary>Last value set for each game parameter (RTPC).</summary>
	public static Dictionary<string, float> Rtpc = new Dictionary<string, float>();
	/// <summary>Last state set for each switch group.</summary>
	public static Dictionary<string, string> Switches = new Dictionary<string, string>();

	static uint lastPlayingId;

	static AkSoundEngine()
	{
		EngineLoop.OnReset += () =>
		{
			Posted.Clear();
			Rtpc.Clear();
			Switches.Clear();
			lastPlayingId = 0;
		};
	}

	public static uint PostEvent(uint id, GameObject go)
	{
		Posted.Add(id.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return ++lastPlayingId;
	}

	public static uint PostEvent(string name, GameObject go)
	{
		Posted.Add(name);
		return ++lastPlayingId;
	}

	public static void SetRTPCValue(string name, float value)
	{
		Rtpc[name] = value;
	}

	public static void SetSwitch(string group, string state, GameObject go)
	{
		Switches[group] = state;
	}
}
