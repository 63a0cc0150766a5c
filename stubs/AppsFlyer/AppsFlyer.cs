// Stand-in for the AppsFlyer attribution SDK: sends nothing, only records the keys the game sets.
// Written from the game's calls.
using UnityEngine;

public static class AppsFlyer
{
	public static string AppsFlyerKey;
	public static string AppID;

	static AppsFlyer()
	{
		EngineLoop.OnReset += () =>
		{
			AppsFlyerKey = null;
			AppID = null;
		};
	}

	public static void setAppsFlyerKey(string key)
	{
		AppsFlyerKey = key;
	}

	public static void setAppID(string appID)
	{
		AppID = appID;
	}
}
