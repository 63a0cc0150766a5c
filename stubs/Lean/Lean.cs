// Stand-in for Lean Touch and Lean Pool: finger events raised by the host (no touch hardware
// here) and a small working object pool. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>One finger's gesture data, filled in by whoever raises the event.</summary>
	public class LeanFinger
	{
		public Vector2 ScaledDeltaScreenPosition;
		public Vector2 SwipeDelta;
		public int TapCount;
	}

	public static class LeanTouch
	{
		public static event System.Action<LeanFinger> OnFingerTap;
		public static event System.Action<LeanFinger> OnFingerDrag;
		public static event System.Action<LeanFinger> OnFingerUp;
		public static event System.Action<LeanFinger> OnFingerSwipe;

		static LeanTouch()
		{
			EngineLoop.OnReset += () =>
			{
				OnFingerTap = null;
				OnFingerDrag = null;
				OnFingerUp = null;
				OnFingerSwipe = null;
			};
		}

		// Host hooks: deliver a gesture to the subscribers.
		public static void RaiseFingerTap(LeanFinger f) { Raise(OnFingerTap, f); }
		public static void RaiseFingerDrag(LeanFinger f) { Raise(OnFingerDrag, f); }
		public static void RaiseFingerUp(LeanFinger f) { Raise(OnFingerUp, f); }

		static void Raise(System.Action<LeanFinger> handlers, LeanFinger f)
		{
			if (handlers != null)
				handlers(f);
		}
	}

	/// <summary>
	/// Keeps despawned (inactive) clones per prefab and hands them out again on Spawn.
	/// </summary>
	public static class LeanPool
	{
		// Free (despawned) clones per prefab.
		static readonly Dictionary<GameObject, List<GameObject>> freeByPrefab =
			new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
		// Live clones handed out by Spawn -> their prefab.
		static readonly Dictionary<GameObject, GameObject> spawnedPrefab =
			new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
		// Clones sitting in a free list -> their prefab.
		static readonly Dictionary<GameObject, GameObject> despawnedPrefab =
			new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

		static LeanPool()
		{
			EngineLoop.OnReset += () =>
			{
				freeByPrefab.Clear();
				spawnedPrefab.Clear();
				despawnedPrefab.Clear();
			};
		}

		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			if (prefab == null)
			{
				Debug.LogError("LeanPool: attempting to spawn a null prefab");
				return null;
			}

			GameObject clone = TakeFree(prefab);
			if (clone != null)
			{
				clone.transform.SetParent(parent, false);
				clone.transform.position = position;
				clone.transform.rotation = rotation;
				clone.SetActive(true);
			}
			else
			{
				clone = (GameObject)Object.Instantiate(prefab, position, rotation);
				if (parent != null)
				{
					clone.transform.SetParent(parent, false);
					clone.transform.position = position;
					clone.transform.rotation = rotation;
				}
			}

			spawnedPrefab[clone] = prefab;
			return clone;
		}

		public static void Despawn(GameObject clone, float delay = 0f)
		{
			if (ReferenceEquals(clone, null))
				return;

			if (delay > 0f)
				EngineLoop.After(delay, () => DespawnNow(clone));
			else
				DespawnNow(clone);
		}

		static void DespawnNow(GameObject clone)
		{
			GameObject prefab;
			if (spawnedPrefab.TryGetValue(clone, out prefab))
			{
				spawnedPrefab.Remove(clone);
				if (clone == null)
					return; // destroyed meanwhile: nothing to keep
				clone.SetActive(false);
				List<GameObject> free;
				if (!freeByPrefab.TryGetValue(prefab, out free))
				{
					free = new List<GameObject>();
					freeByPrefab[prefab] = free;
				}
				free.Add(clone);
				despawnedPrefab[clone] = prefab;
				return;
			}

			if (despawnedPrefab.ContainsKey(clone))
			{
				Debug.LogWarning("LeanPool: " + clone.name + " is already despawned");
				return;
			}

			if (clone != null)
				Object.Destroy(clone);
		}

		static GameObject TakeFree(GameObject prefab)
		{
			List<GameObject> free;
			if (!freeByPrefab.TryGetValue(prefab, out free))
				return null;
			while (free.Count > 0)
			{
				GameObject candidate = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				despawnedPrefab.Remove(candidate);
				if (candidate != null)
					return candidate;
			}
			return null;
		}
	}
}
