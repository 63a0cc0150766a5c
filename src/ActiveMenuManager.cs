/*
 * Tracks which menu elements are showing by counting reports of each one, so an element reported
 * twice stays active until it is disabled twice. Each report raises the change event. It also
 * remembers the last menu screen set.
 */
using UnityEngine;
using System.Collections.Generic;

public enum UiMenuElements
{
	Empty,
	Gameplay,
	MenuMain,
	MenuLevelSelect,
	MenuCharSelect,
	MenuLevelResults,
	MenuBusted,
	MenuPrize,
	MenuPause,
	MenuHintSelect,
	MenuCollectible,
	MenuCredits
}

/// <summary>
/// Keeps count of the menu elements showing, as UiElementTracker reports them. Every element other
/// than Gameplay blocks gameplay.
/// </summary>
public class ActiveMenuManager : MonoBehaviour
{
	public static ActiveMenuManager instance;

	public delegate void OnActiveMenuElementChange ();
	public event OnActiveMenuElementChange OnActiveMenuElementChangeEvent;

	/// <summary>
	/// Counts per element; an element never reported has no key and reads as zero.
	/// </summary>
	Dictionary<UiMenuElements, int> activeElements = new Dictionary<UiMenuElements, int>();
	UiMenuElements lastMenuScreen = UiMenuElements.Empty;

	void Awake ()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	int GetActiveCount(UiMenuElements element)
	{
		int count;
		activeElements.TryGetValue(element, out count);
		return count;
	}

	public void UiMenuElementActivated(UiMenuElements element)
	{
		// Example: activated twice and disabled once leaves a count of 1, still active.
		activeElements[element] = GetActiveCount(element) + 1;
		RaiseChange();
	}

	public void UiMenuElementDisabled(UiMenuElements element)
	{
		// A count never goes below zero; an extra disable changes nothing but still raises the
		// event.
		if (GetActiveCount(element) > 0)
		{
			activeElements[element] = GetActiveCount(element) - 1;
		}
		RaiseChange();
	}

	void RaiseChange()
	{
		if (OnActiveMenuElementChangeEvent != null)
		{
			OnActiveMenuElementChangeEvent();
		}
	}

	public bool IsUiElementAcitve(UiMenuElements element)
	{
		return GetActiveCount(element) > 0;
	}

	public bool AreAnyGameplayBlockingScreensActive()
	{
		foreach (KeyValuePair<UiMenuElements, int> element in activeElements)
		{
			// Any element but Gameplay blocks, including Empty if it was ever reported active.
			if (element.Key != UiMenuElements.Gameplay && element.Value > 0)
			{
				return true;
			}
		}
		return false;
	}

	public void StoreLastScreen(UiMenuElements element, GameObject screen)
	{
		lastMenuScreen = element;
	}

	public UiMenuElements GetLastMenuScreen()
	{
		return lastMenuScreen;
	}

	public void SetLastScreenToGameplay()
	{
		lastMenuScreen = UiMenuElements.Gameplay;
	}
}
