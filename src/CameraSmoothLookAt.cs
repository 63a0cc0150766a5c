/*
 * Drives one camera through three modes checked in order each frame: a lineup mode that only eases
 * position toward a set point, a static mode that leaves the transform alone, and a dynamic mode
 * that follows the target. In dynamic mode it hides AI units too close to the lens and turns
 * toward the weighted average of active CameraObjectOfInterest objects. It also eases its offset
 * from the target between near, normal, portrait and far presets. Control's level-start and move
 * events switch far framing on at level start and off after the first move, after which player
 * inactivity decides it. A later instance destroys its own GameObject, so instance keeps the first
 * one.
 */
using System.Collections.Generic;
using UnityEngine;


public class CameraSmoothLookAt : MonoBehaviour
{
	public static CameraSmoothLookAt instance;

	public float damping = 6.0f;
	public float minDistance = 1.0f;
	public float minInterestDistance = 5.0f;
	public float offsetCamToPlayerBaseValue = 0.7f;
	public float offsetCamToPlayerFloatingValue;
	public Vector3 targetPositionNearOffset = new Vector3(-1.25f, 1.5f, -1.0f);
	public Vector3 targetPositionOffset = new Vector3(-4.25f, 2.5f, -1.0f);
	public Vector3 targetPositionFarOffset = new Vector3(-5.25f, 5.5f, -1.0f);
	public Vector3 targetPositionOffsetPortrait = new Vector3(-5.25f, 5.5f, -1.0f);



	public Transform target;// The target we are following
	public Vector3 targetLookAt; // The point at which the camera will look at



	public Vector3 screenSpaceInterestObjectPos;
	private Transform _myTransform;// current transform
	public Vector3 averageObjectOfInterestLocation = new Vector3();
	public Vector3 updatingTargetPositionOffset;
	public float interpMultiplier =1;
	public bool beStaticCamera = true;



	public float boringInterpCameraSpeed = 1;
	public bool fake = false;
	public bool forceFarCameraOffset = false;
	public bool UseTargetNearOffset = false;
	public Transform portraitCameraTransform;
	public Transform landscapeCameraTransform;
	public Camera lineupCamera;
	public bool bBoringInterpolatingCamera;
	public Vector3 boringInterpolatingTargetPosition;


	public float totalWeight;
	public Vector3 eulerRoation;

	Colorful.VintageFast vintageFastChache;
	Light cameraLight;
	Quaternion rotationTarget;

	public float rotationX;
	public float rotationY;




	public List<CameraObjectOfInterest> objectsOfInterest = new List<CameraObjectOfInterest>();



	public float intersectionRange = 3.0f;





	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		// The lineup camera never renders; SetupLineupCamera only copies its rotation.
		lineupCamera.enabled = false;
	}


	// Use this for initialization
	void Start()
	{
		// Control.instance must already exist when Start runs; these two events drive the forced
		// far framing below.
		Control.instance.OnPlayerMoveCompleteEvent += new Control.OnPlayerMoved(OnPlayerMadeMove);
		Control.instance.OnLevelStartedEvent += new Control.OnLevelStarted(OnLevelStarted);
		vintageFastChache = GetComponent<Colorful.VintageFast>();
		// The search under Camera.main includes inactive children, and nothing happens if no light
		// is found.
		cameraLight = Camera.main.GetComponentInChildren<Light>(true);
		if(cameraLight)
		{
			cameraLight.gameObject.SetActive(false);
		}
	}



	/// <summary>
	/// Deactivates any active AI unit within intersectionRange of the camera, but only while the
	/// game state is Playing; with the default 3, a unit 2.5 units away is hidden. Nothing here
	/// turns units back on.
	/// </summary>
	public void HideIntersectingEntities()
	{
		if(Control.instance.gameState != GameState.Playing) return;



		foreach(GameObject unit in UnitManager.instance.aiUnits)
		{
			if (unit)
			{
				if (unit.gameObject.activeSelf)
				{
					if (Vector3.Distance(unit.transform.position, transform.position) <= intersectionRange)
					{
						unit.gameObject.SetActive(false);
					}
				}
			}
		}
	}



	public void SetStaticPortraitCamera()
	{
		transform.position = portraitCameraTransform.position;
		transform.rotation = portraitCameraTransform.rotation;
	}


	public void SetStaticLandscapeCamera()
	{
		transform.position = landscapeCameraTransform.position;
		transform.rotation = landscapeCameraTransform.rotation;
	}



	/// <summary>
	/// Enters lineup mode: Update then only eases toward boringInterpolatingTargetPosition, which
	/// SetInterpCameraTargetPosition sets, and skips all following and rotation.
	/// </summary>
	public void SetupLineupCamera(Vector3 startPosition)
	{



		bBoringInterpolatingCamera = true;
		beStaticCamera = false;
		_myTransform.position = startPosition;
		transform.position = startPosition;


		transform.rotation = lineupCamera.transform.rotation;
		


	}


	/// <summary>
	/// beStaticCamera stays false, so dynamic following resumes on the next frame.
	/// </summary>
	public void DisableLineupCamera()
	{
		bBoringInterpolatingCamera = false;
	}



	public void EnableDynamicCamera()
	{
		ResetCamera();
		beStaticCamera = false;
	}

	public void SetupStaticCamera(Camera staticCamera)
	{



		// Caches the transform that the dynamic branch of Update reads and rotates.
		_myTransform = transform;

		

		bBoringInterpolatingCamera = false;
		beStaticCamera = true;
		transform.position = staticCamera.transform.position;
		transform.rotation = staticCamera.transform.rotation;
	}

    public void SetupStaticCamera()
    {
        beStaticCamera = true;
    }

	public bool IsCameraStatic()
	{ 
		return beStaticCamera;
	}

	public void ResetCamera()
	{
		UseTargetNearOffset =false;

				forceFarCameraOffset =false;
				// Each call flips the sign of the stored offset's z, so the default -1 becomes 1
				// and then -1 again on the next call; the position shift just below uses the
				// flipped value.
				targetPositionOffset.z = targetPositionOffset.z * -1;
				transform.position += targetPositionOffset;
				updatingTargetPositionOffset = targetPositionOffset;

				offsetCamToPlayerFloatingValue = offsetCamToPlayerBaseValue;
				_myTransform = transform;
		if (target)
		{
			// With a target, this replaces the shifted position above; e.g. a target at the origin
			// and z flipped to 1 puts the camera at (-4.25, 2.5, 1).
			transform.position = target.position + targetPositionOffset;
			offsetCamToPlayerFloatingValue = offsetCamToPlayerBaseValue;
		}

		// A snapshot of the scene; objects of interest created later are ignored until the next
		// reset or level start.
		objectsOfInterest.Clear();
		objectsOfInterest.AddRange(FindObjectsOfType<CameraObjectOfInterest>());
	}


	public void SetNewScreenFilter(Colorful.Vintage.InstragramFilter filter)
	{
		if (vintageFastChache)
		{
			vintageFastChache.Filter = filter;
			vintageFastChache.Amount = 1.0f;
		}
	}

	public void ResetScreenFilter()
	{
		if (instance==null)
		{
			return;
		}
		if (gameObject && vintageFastChache)
		{
			vintageFastChache.enabled =true;

			vintageFastChache.Filter = Colorful.Vintage.InstragramFilter.Normal;
			vintageFastChache.Amount = 1.0f;
		}
	}

	public void DisablecreenFilter()
	{
		if (gameObject && vintageFastChache)
		{

			vintageFastChache.enabled =false;
		}
	}

	public void SetupCameraForLevelStart()
	{
		target = UnitManager.instance.GetPlayerUnit().transform;
		ResetCamera();
	}

	public void SetBustedCamera()
	{
		target = UnitManager.instance.GetPlayerUnit().transform;
		UseTargetNearOffset = true;
		// Busted view: near offset, vintage filter, and position easing at half speed.
		SetNewScreenFilter(Colorful.Vintage.InstragramFilter.Vintage2);
		interpMultiplier = 0.5f;
	}

	public void SetLevelWonCamera()
	{
		UseTargetNearOffset = true;
		target = LevelManager.instance.GetCurrrentLevelGoal();
		interpMultiplier = 1;
		float dist = Vector3.Distance(target.transform.position, transform.position);
		// Beyond 75 units the camera jumps straight to the far offset and faces the goal instead
		// of easing across the level; at 100 units it jumps, at 50 it eases.
		if(dist > 75)
		{
			transform.position = target.position + targetPositionFarOffset;
			transform.LookAt(target);
			_myTransform = transform;
		}
	}




	public void SetInterpCameraTargetPosition(Vector3 newTarget)
	{
		boringInterpolatingTargetPosition = newTarget;
	}


	/// <summary>
	/// False from level start until the player's first move.
	/// </summary>
	bool hasPlayerMadeMove =false;



	/// <summary>
	/// Only the first move after a level start clears forced far framing; after that
	/// UpdateInactivityCheck controls it.
	/// </summary>
	void OnPlayerMadeMove()
	{
		if (!hasPlayerMadeMove)
		{
			forceFarCameraOffset = false;
			hasPlayerMadeMove =true;
		}
	}

	/// <summary>
	/// Reads target.position, so a target must be set first, for example by
	/// SetupCameraForLevelStart. A multiplier of 4 makes the following easing fast.
	/// </summary>
	void OnLevelStarted()
	{
		hasPlayerMadeMove =false;
		forceFarCameraOffset = true;
		transform.position = target.position + targetPositionFarOffset;
		updatingTargetPositionOffset = targetPositionFarOffset;
		_myTransform = transform;
		interpMultiplier = 4;

		objectsOfInterest.Clear();
		objectsOfInterest.AddRange(FindObjectsOfType<CameraObjectOfInterest>());
	}


	void UpdateInactivityCheck()
	{
		if (hasPlayerMadeMove)
		{
			// Before the first move the far framing stays forced; afterwards it follows whether
			// Control reports the player as inactive.
			forceFarCameraOffset = Control.instance.IsPlayerInactive();
		
		}
	
	}



	/// <summary>
	/// Weighted mean of positions: weight 3 at (0,0,0) and weight 1 at (4,0,0) give (1,0,0). Only
	/// entries that are non-null, enabled, active and of positive weight count.
	/// </summary>
	void UpdateObjectOfInterests()
	{
		averageObjectOfInterestLocation = Vector3.zero;
		totalWeight = 0.0f;
		for (int i = 0; i < objectsOfInterest.Count; i++)
		{
			if (objectsOfInterest[i])
			{
				if (objectsOfInterest[i].enabled)
				{
					if (objectsOfInterest[i].gameObject.activeSelf)
					{
						if (objectsOfInterest[i].GetWieght() > 0)
						{
							averageObjectOfInterestLocation += objectsOfInterest[i].transform.position * objectsOfInterest[i].GetWieght();
							totalWeight += objectsOfInterest[i].GetWieght();
						}
					}
				}
			}
		}


		// If no object qualifies, totalWeight is 0 and this divides a zero vector by zero, giving
		// NaN components.
		averageObjectOfInterestLocation /= totalWeight;

	}



	// Update is called once per frame
	void Update()
	{
		// Lineup mode takes precedence over both static and dynamic modes.
		if (bBoringInterpolatingCamera)
		{
			transform.position = Vector3.Lerp(transform.position, boringInterpolatingTargetPosition, Time.deltaTime * boringInterpCameraSpeed);
			return;
		}




		if (beStaticCamera) { return; }

		if (target)
		{
			// Debug free-look: arrows turn the camera with pitch clamped to ±90 degrees, WASD
			// moves it along its own axes, and no follow logic runs.
			if (Depug.CameraDebugActive())
			{
				if (Input.GetKey(KeyCode.RightArrow))
				{
					rotationX += Depug.DebugCamLookSpeed;
				}

				if (Input.GetKey(KeyCode.LeftArrow))
				{
					rotationX -= Depug.DebugCamLookSpeed;
				}

				if (Input.GetKey(KeyCode.DownArrow))
				{
					rotationY -= Depug.DebugCamLookSpeed;
				}
				if (Input.GetKey(KeyCode.UpArrow))
				{
					rotationY += Depug.DebugCamLookSpeed;
				}

				rotationY = Mathf.Clamp(rotationY, -90, 90);

				transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
				transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);


				if (Input.GetKey(KeyCode.W))
				{
					transform.position += transform.forward * Depug.DebugCamMoveSpreed;
				}

				if (Input.GetKey(KeyCode.S))
				{
					transform.position -= transform.forward * Depug.DebugCamMoveSpreed;
				}


				if (Input.GetKey(KeyCode.A))
				{
					transform.position -= transform.right * Depug.DebugCamMoveSpreed;
				}


				if (Input.GetKey(KeyCode.D))
				{
					transform.position += transform.right * Depug.DebugCamMoveSpreed;
				}
			}
			else
			{


				HideIntersectingEntities();
				UpdateObjectOfInterests();

				UpdateInactivityCheck();


				targetLookAt = averageObjectOfInterestLocation;



				// The near or portrait preset is written first and then eased toward the normal or
				// far offset below, so each frame starts from it; with t = 0.01 the result stays
				// 99% near offset.
				if (UseTargetNearOffset)
				{
					updatingTargetPositionOffset = targetPositionNearOffset;
				}
				else if (Screen.width < Screen.height)
				{
					if (!forceFarCameraOffset) // if not using far camera which frames all of the map
					{
						updatingTargetPositionOffset = targetPositionOffsetPortrait;
					}
				}






				// t is deltaTime times interpMultiplier, a frame-rate dependent ease; at 60 fps
				// and multiplier 4, t is about 0.067 per frame.
				if (fake || forceFarCameraOffset)
				{
					updatingTargetPositionOffset = Vector3.Lerp(updatingTargetPositionOffset, targetPositionFarOffset, Time.deltaTime * interpMultiplier);
				}
				else
				{
					updatingTargetPositionOffset = Vector3.Lerp(updatingTargetPositionOffset, targetPositionOffset, Time.deltaTime * interpMultiplier);
				}



				// Aims from the camera's current position to the averaged point of interest.
				rotationTarget = Quaternion.LookRotation(targetLookAt - _myTransform.position);
				//Lerp rotation


				if (!forceFarCameraOffset)
				{
					// Unless far framing is forced, yaw is kept within 80 to 100 degrees, e.g. 120
					// becomes 100; pitch and roll are left as they are.
					eulerRoation = rotationTarget.eulerAngles;
					if (eulerRoation.y > 100.0f)
					{
						eulerRoation.y = 100.0f;
						rotationTarget = Quaternion.Euler(eulerRoation);;
					}
					else if (eulerRoation.y < 80.0f)
					{
						eulerRoation.y = 80.0f;
						rotationTarget = Quaternion.Euler(eulerRoation);
					}
				}

				// Rotation eases by deltaTime times damping (6 by default), and position then
				// eases toward the target plus the current offset at interpMultiplier speed.
				_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotationTarget, Time.deltaTime * damping);
				//Lerp position
				transform.position = Vector3.Lerp(_myTransform.position, target.position + updatingTargetPositionOffset, Time.deltaTime * interpMultiplier);
			}

		}

	}
}
