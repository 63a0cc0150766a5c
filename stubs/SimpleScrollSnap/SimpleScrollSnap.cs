// Stand-in for the SimpleScrollSnap UI package: a paged selector that keeps the selected item index
// (no scrolling visuals) and tells listeners when the page buttons change it. Written from the
// game's calls.
using UnityEngine;

public class SimpleScrollSnap : MonoBehaviour
{
	public delegate void OnScrollSnapItemSelected();
	public event OnScrollSnapItemSelected OnScrollSnapItemSelectedEvent;

	/// <summary>Number of items in the strip; set by the host (scene data).</summary>
	public int itemCount;

	// -1 means nothing is selected yet.
	int selectedIndex = -1;

	/// <summary>Selects an item directly, without raising the event.</summary>
	public void Setup(int index)
	{
		selectedIndex = Clamp(index);
	}

	public int GetSelectItemIndex()
	{
		return selectedIndex;
	}

	/// <summary>Page button: moves one item forward.</summary>
	public void NextScreen()
	{
		Move(1);
	}

	/// <summary>Page button: moves one item back.</summary>
	public void PreviousScreen()
	{
		Move(-1);
	}

	void Move(int step)
	{
		if (itemCount <= 0)
			return;
		int target = selectedIndex + step;
		if (target < 0)
			target = 0;
		if (target > itemCount - 1)
			target = itemCount - 1;
		if (target == selectedIndex)
			return;
		selectedIndex = target;
		OnScrollSnapItemSelected handlers = OnScrollSnapItemSelectedEvent;
		if (handlers != null)
			handlers();
	}

	int Clamp(int index)
	{
		if (itemCount <= 0)
			return index;
		if (index < 0)
			return 0;
		if (index > itemCount - 1)
			return itemCount - 1;
		return index;
	}
}
