// Stand-in for the VoxelBusters native-plugins package (game services sign-in and achievements):
// a plain local sign-in service that always accepts, and records achievement reports. Written from
// the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		static readonly GameServices gameServices = new GameServices();

		public static GameServices GameServices
		{
			get { return gameServices; }
		}
	}

	public class GameServices
	{
		/// <summary>Every report the game sent, in order; one sent while signed out is refused.</summary>
		public static List<(string GlobalID, double Progress)> ReportedProgress = new List<(string, double)>();
		/// <summary>How many times the achievements screen was asked for.</summary>
		public static int AchievementsUIShown;

		readonly LocalUser localUser = new LocalUser();

		static GameServices()
		{
			EngineLoop.OnReset += () =>
			{
				ReportedProgress.Clear();
				AchievementsUIShown = 0;
				NPBinding.GameServices.LocalUser.ResetState();
			};
		}

		public LocalUser LocalUser
		{
			get { return localUser; }
		}

		public bool IsAvailable()
		{
			return true;
		}

		public void ReportProgressWithGlobalID(string globalID, double progress, System.Action<bool, string> onCompletion)
		{
			ReportedProgress.Add((globalID, progress));
			if (onCompletion != null)
				onCompletion(localUser.IsAuthenticated, localUser.IsAuthenticated ? null : "not signed in");
		}

		public void ShowAchievementsUI(System.Action<string> onCompletion)
		{
			Debug.Log("GameServices: achievements UI requested");
			AchievementsUIShown++;
			if (onCompletion != null)
				onCompletion(null);
		}
	}

	public class LocalUser
	{
		public bool IsAuthenticated { get; private set; }

		public void Authenticate(System.Action<bool, string> onCompletion)
		{
			IsAuthenticated = true;
			if (onCompletion != null)
				onCompletion(true, null);
		}

		public void SignOut(System.Action<bool, string> onCompletion)
		{
			IsAuthenticated = false;
			if (onCompletion != null)
				onCompletion(true, null);
		}

		internal void ResetState()
		{
			IsAuthenticated = false;
		}

		public override string ToString()
		{
			return "LocalUser: Player";
		}
	}

	public class AddressBookContact
	{
	}
}

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : MonoBehaviour
	{
	}
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView : MonoBehaviour
	{
	}

	public static class StringExtensions
	{
		/// <summary>The text itself, or "null" for a null string.</summary>
		public static string GetPrintableString(this string text)
		{
			return text ?? "null";
		}
	}
}
