/*
 * Forwards a UI call to open the achievements screen.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour {

	public void showTheAchievementUi()
	{
		AchievementsManager.instance.showAchievementUI();
	}
}
