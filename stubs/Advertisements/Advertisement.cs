// Stand-in for Unity Ads (UnityEngine.Advertisements): shows nothing; every ad shown "finishes", and
// the result is reported on a later frame, never inside Show. Written from the game's calls.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		static Advertisement()
		{
			EngineLoop.OnReset += () => { initialized = false; };
		}

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static void Initialize(string gameId)
		{
			Initialize(gameId, false);
		}

		public static void Initialize(string gameId, bool testMode)
		{
			if (string.IsNullOrEmpty(gameId))
			{
				Debug.LogError("Advertisement: Initialize needs a game id");
				return;
			}
			initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		/// <summary>
		/// The result goes to options.resultCallback on a later frame: Finished once initialized,
		/// Failed before.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
			System.Action<ShowResult> callback = options != null ? options.resultCallback : null;
			if (callback == null)
				return;
			EngineLoop.NextFrame(() => callback(result));
		}
	}
}
