/*
 * Maps level indices to level-menu pages of nine and reads and writes the current menu page kept
 * on LevelManager. It also decides whether a level may be played: page 0 always, all levels under
 * the debug unlock, levels on the active level's page, or otherwise only when the previous page is
 * fully completed.
 */
using UnityEngine;

public static class LevelPageHelper {

	private static int itemsPerPage = 9;

	public static int GetItemsPerPage() 
	{
		return itemsPerPage;
	}

	public static void SetCurrentLevelMenuPage(int page)
	{
		LevelManager.instance.currentLevelMenuPage = page;
	}

	public static int GetCurrentLevelMenuPage()
	{
		return LevelManager.instance.currentLevelMenuPage;
	}

	public static int GetTotalPages()
	{
		// Integer math rounds up to whole pages: 19 levels give (18 / 9) + 1 = 3 pages.
		return ((LevelManager.instance.TotalLevels () - 1)/itemsPerPage)+1;
	}

	public static int GetPageOfCurrentActiveLevel()
	{
		return GetPageOfLevelAtIndex (LevelManager.instance.GetIndexOfCurrentLevel());
	}

	public static bool IsActiveLevelFirstOnPage()
	{
		int firstLevelIndex =  GetIndexOfFirstLevelOnPage (GetPageOfCurrentActiveLevel());
		return firstLevelIndex == LevelManager.instance.GetIndexOfCurrentLevel();
	}

	public static int GetPageOfLevelAtIndex(int levelIndex)
	{
		// The division is integer, so it already truncates before rounding: index 8 gives 8 / 9 =
		// 0, page 0; index 9 gives page 1.
		return Mathf.CeilToInt (levelIndex / itemsPerPage);
	}

	public static int GetIndexOfFirstLevelOnPage(int pageNumber)
	{
		return pageNumber*itemsPerPage;
	}

	public static int GetIndexOfFirstLevelOnCurrentPage()
	{
		return GetIndexOfFirstLevelOnPage (GetCurrentLevelMenuPage ());
	}

	public static bool AreAllLevelsOnPageComplete(int page)
	{
		// A negative page is treated as page 0.
		if (page < 0)
			page = 0;

		for (int i = 0; i < itemsPerPage; i++) {
			// Indices with no level count as complete, so a partly filled last page only checks
			// the levels it has.
			if (LevelManager.instance.DoesLevelExistAtIndex (i + GetIndexOfFirstLevelOnPage (page)) == true && LevelManager.instance.GetLevelData (i+ GetIndexOfFirstLevelOnPage (page)).IsLevelCompleted() == false) {
				return false;
			}
		}
		return true;
	}

	public static int GetTotalLevelsNotCompletedOnPage(int page)
	{
		if (page < 0)	{ page = 0; }

		int count = 0;

		for (int i = 0; i < itemsPerPage; i++) {
			if (LevelManager.instance.DoesLevelExistAtIndex (i + GetIndexOfFirstLevelOnPage (page)) && LevelManager.instance.GetLevelData (i + GetIndexOfFirstLevelOnPage (page)).IsLevelCompleted() == false) {
				count++;
			}
		}

		return count;
	}


	public static bool IsLevelPlayable(int levelIndex)
	{
		if (LevelManager.instance.DoesLevelExistAtIndex (levelIndex) == false) 
		{
			return false;
		}

		if (GetPageOfLevelAtIndex (levelIndex) == 0) 
		{
			return true;
		}

		if (Depug.DebugAreAllLevelsUnlocked ()) 
		{
			return true;
		}

		// Index 20 is on page 2. If the active level is on another page, it is playable only when
		// every level on page 1 (indices 9 to 17) is completed.
		if (GetPageOfCurrentActiveLevel () != GetPageOfLevelAtIndex (levelIndex) && AreAllLevelsOnPageComplete(GetPageOfLevelAtIndex (levelIndex)-1) == false) 
		{
			return false;
		}
		return true;
	}

}
