using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using ArabicSupport;

public static class Depug {

	#region FlyCam -------------------------------------------

	static bool isCameraDebugModeActive = false;
	public static float DebugCamMoveSpreed = 0.25f;   //0.25
	public static float DebugCamLookSpeed = 2.5f;

	public static bool CameraDebugActive ()
	{
		#if DEBUG_FLY_CAM
		return isCameraDebugModeActive;
		#endif

		return false;
	}

	public static void ToggleCameraDebug ()
	{
		#if DEBUG_FLY_CAM
		isCameraDebugModeActive = !isCameraDebugModeActive;
		if (!isCameraDebugModeActive) {
			AkSoundEngine.SetBusVolume ("MUSIC", 1);
			AkSoundEngine.SetBusVolume ("FX", 1);
			if (Control.instance.gameState == GameState.Playing) {
				SomaAudioManager.instance.PlayMusic ();
				SomaAudioManager.instance.OverideBusVolume ();
			}
			if (Control.instance.gameState != GameState.Playing) {
				SomaAudioManager.instance.OverideBusVolumeToMenu ();
			}
		}
		#endif
	}

	#endregion


	#region LevelUnlocker
	static bool unlockAllLevels = false;

	public static void ToggleDebugAllLevelsUnlocked ()
	{
		#if DEBUG_UNLOCK_ALL_LEVELS
		unlockAllLevels = !unlockAllLevels;
		#endif
	}

	public static bool DebugAreAllLevelsUnlocked ()
	{
		#if DEBUG_UNLOCK_ALL_LEVELS
		return unlockAllLevels;
		#endif

		return false;
	}
	#endregion

	#region Unlock Pugs
	public static void DepugUnlockAllPugs ()
	{

		#if DEBUG_UNLOCK_ALL_PUGS
		for (int i = 0; i < CharManager.instance.characters.Count; i++) {
			CharManager.instance.characters [i].ShortUnlock ();
		}
		#endif

	}

	#endregion
}
