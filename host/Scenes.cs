/*
 * Builds the game's scenes in code and registers each builder under its scene name. BuildWorldArt
 * creates the levels, character prefabs, cameras and prize box and keeps them in static fields.
 * BuildScene then reads those fields to wire the main camera and the managers on one control
 * object. WorldArt must therefore be built before Scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Lean;

/// <summary>
/// The engine's part of the game: the three scenes GameIni loads ("WorldArt", "Scene", "Menu")
/// with the objects, fields and button wiring the scripts look up.
/// </summary>
public static partial class Scenes
{
	// Objects one scene hands to the next, as references between scenes.
	static List<LevelData> levels;
	static List<CharacterObject> characters;
	static List<CharacterObject> safeEarlyCharacters;
	static World world;

	/// <summary>
	/// References made while building WorldArt, kept here so later scene builders can hand them to
	/// their components.
	/// </summary>
	class World
	{
		public Transform lineupCamera, portraitPoint, landscapePoint, inWorldMenuAssets;
		public GameObject prizeBoxObjects, prizeBox, coinPrizePrefab, unlockVfxPrefab;
		public Transform charSpawnPoint, coinSpawnPoint;
		public ParticleSystem confetti;
		public AnimationClip boxShuffle, boxOpen;
	}

	public static void Register()
	{
		EngineLoop.RegisterScene("WorldArt", BuildWorldArt);
		EngineLoop.RegisterScene("Scene", BuildScene);
		EngineLoop.RegisterScene("Menu", BuildMenu);
	}

	static void BuildWorldArt()
	{
		// Fresh objects each time, so building WorldArt again replaces the lists instead of adding
		// to them.
		world = new World();
		levels = new List<LevelData>();
		Transform levelRoot = Build.Obj("Levels").transform;
		// Levels keep the order ReadLevels gives. That order becomes each level's index in
		// LevelManager, which saves the current level by index, so reordering the texts changes
		// which level a save resumes.
		foreach (LevelBuilder.LevelText text in LevelBuilder.ReadLevels())
		{
			levels.Add(LevelBuilder.BuildLevel(text, levelRoot));
		}

		// Prefabs sit under an inactive holder, so only their copies ever wake up.
		Transform prefabs = Build.Obj("Prefabs", null, false).transform;
		safeEarlyCharacters = new List<CharacterObject>();
		// BuildCharacters returns the full character list and is given the new safe-early list.
		// BuildScene passes both to CharManager.
		characters = LevelBuilder.BuildCharacters(prefabs, safeEarlyCharacters);
		world.coinPrizePrefab = Build.Obj("CoinPrize", prefabs);
		world.unlockVfxPrefab = Build.Add<ParticleSystem>("UnlockVfx", prefabs).gameObject;

		Build.Add<ParticleSystem>("FX_Digging_Sand", null);
		Build.Obj("PugSelfiPoint", null, new Vector3(200f, 0f, 6f));
		Build.Add<Camera>("LevelSelectCamera", null).transform.position = new Vector3(-6f, 12f, -3f);
		world.lineupCamera = Build.Add<Camera>("LineupCamera", null).transform;
		// The lineup camera sits at x 100, apart from the level area. BuildScene hands its Camera
		// to the main camera's look-at script.
		world.lineupCamera.position = new Vector3(100f, 1f, 0f);
		world.portraitPoint = Build.Obj("PortraitCameraPoint", null, new Vector3(-8f, 12f, -2.5f)).transform;
		world.landscapePoint = Build.Obj("LandscapeCameraPoint", null, new Vector3(-6f, 8f, -2.5f)).transform;
		world.inWorldMenuAssets = Build.Obj("InWorldMenuAssets").transform;
		Build.Add<EndOfLevelVFXHelper>("EndOfLevelVFX", null).vfx = Build.Add<ParticleSystem>("Fireworks", null);

		// The prize box: its clips call AnimationEvent.BoxOpen and BoxOpenDone on the model.
		world.prizeBoxObjects = Build.Obj("PrizeBoxObjects", null, new Vector3(200f, 1f, 0f));
		world.prizeBoxObjects.AddComponent<Camera>();
		world.prizeBox = Build.Obj("PrizeBox", null, new Vector3(203f, 0f, 0f));
		GameObject boxModel = Build.Obj("BoxModel", world.prizeBox.transform);
		boxModel.AddComponent<AnimationEvent>();
		Animator boxAnimator = boxModel.AddComponent<Animator>();
		// The shuffle clip lasts 1 and fires BoxShuffleLanded at 0.9, just before its end.
		world.boxShuffle = Build.Clip(1f);
		world.boxShuffle.AddEvent(0.9f, "BoxShuffleLanded");
		// The open clip lasts 1.5, with BoxAnimationStart at 0, BoxOpen at the midpoint 0.75 and
		// BoxOpenDone at 1.5, its very end.
		world.boxOpen = Build.Clip(1.5f);
		world.boxOpen.AddEvent(0f, "BoxAnimationStart");
		world.boxOpen.AddEvent(0.75f, "BoxOpen");
		world.boxOpen.AddEvent(1.5f, "BoxOpenDone");
		boxAnimator.AddState("BoxShuffle", world.boxShuffle);
		boxAnimator.AddState("BoxOpen", world.boxOpen);
		boxAnimator.AddTrigger("PlayBoxOpen", "BoxOpen");
		world.charSpawnPoint = Build.Obj("CharSpawnPoint", null, new Vector3(203f, 0.5f, 0f)).transform;
		world.coinSpawnPoint = Build.Obj("CoinSpawnPoint", null, new Vector3(203f, 0.5f, 0f)).transform;
		world.confetti = Build.Add<ParticleSystem>("Confetti", null);
	}

	static void BuildScene()
	{
		GameObject cameraObject = Build.Obj("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<Colorful.VintageFast>();
		cameraObject.AddComponent<PerlinShake>();
		Build.Add<Light>("CameraLight", cameraObject.transform);
		CameraSmoothLookAt smoothLookAt = cameraObject.AddComponent<CameraSmoothLookAt>();
		// These reads need world from BuildWorldArt; building Scene first would throw here.
		smoothLookAt.portraitCameraTransform = world.portraitPoint;
		smoothLookAt.landscapeCameraTransform = world.landscapePoint;
		smoothLookAt.lineupCamera = world.lineupCamera.GetComponent<Camera>();

		// The managers wake up in this order: units and levels before the characters that read them.
		GameObject control = Build.Obj("ControlObject");
		control.AddComponent<ActiveMenuManager>();
		control.AddComponent<TelemetryManager>();
		control.AddComponent<InputManager>();
		control.AddComponent<UnitManager>();
		// The level list from WorldArt is shared by reference with the LevelManager, not copied.
		control.AddComponent<LevelManager>().levels = levels;
		control.AddComponent<PickupManager>();
		PrizeManager prizeManager = control.AddComponent<PrizeManager>();
		// One collectible is made under the control object for each of c001 and c002, and each is
		// added to the prize manager's list.
		foreach (CollectibleType type in new[] { CollectibleType.c001, CollectibleType.c002 })
		{
			Collectible collectible = Build.Add<Collectible>("Collectible_" + type, control.transform);
			collectible.thisCollectible = type;
			collectible.collectibleImg = new Sprite();
			prizeManager.collectibles.Add(collectible);
		}
		CharManager charManager = control.AddComponent<CharManager>();
		charManager.characters = characters;
		charManager.safeEarlyCharacters = safeEarlyCharacters;
		Control game = control.AddComponent<Control>();
		game.bundleBuild = 42;
		game.inWorldMenuAssets = world.inWorldMenuAssets.gameObject;
		game.inactivityTimeThreshold = 10f;
		SceneFadeInOut fade = control.AddComponent<SceneFadeInOut>();
		Build.Add<Canvas>("FadeCanvas", control.transform);
		// Find looks the canvas up by the name given just above, so the two names must stay the
		// same.
		fade.fadeImage = Build.Add<Image>("FadeImage", control.transform.Find("FadeCanvas"));
		control.AddComponent<AchievementsManager>();
		control.AddComponent<TimeRewardManager>();
		AdManager ads = control.AddComponent<AdManager>();
		ads.androidGameId = "1000001";
		ads.iosGameId = "1000002";
		control.AddComponent<IAPManager>();
		FPSTracker fps = control.AddComponent<FPSTracker>();
		// The FPS text is its own child of the control object and carries a GUIText component.
		fps.theGuiTextObj = Build.Obj("FPSText", control.transform);
		fps.theGuiTextObj.AddComponent<GUIText>();
	}
}
