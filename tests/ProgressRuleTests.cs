/*
 * Seeds saved coins, unlocks, collectibles and completed levels before Boot. It then plays through
 * results, the level select and the prize box, and asserts stars, page titles, button texts, coin
 * balances and the state-machine state. Boot is called a second time in one test to check that a
 * popup's shown state is kept across a restart.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of progress: stars, pages, the prize box, collectibles.
/// </summary>
public class ProgressRuleTests : GameTest
{
	[Fact]
	public void Stars_MoveObjectivesAreJudgedByTheMovesTaken_AndAStarOnceWonIsKept()
	{
		Boot();
		// Seven moves (four sideways, three up) finish the level for one star. In the replay
		// below, three moves give three stars.
		Play("click PlayButton", "left", "right", "left", "right", "up", "up", "up");
		Assert.Equal(1, LevelManager.instance.GetActiveLevel().GetLevelStars());
		Assert.False(Shown("ExtraCoinsButton"));

		Play("click ResultsReplayButton", "up", "up", "up", "click PrizeCloseButton");
		Assert.Equal(3, LevelManager.instance.GetActiveLevel().GetLevelStars());
		// A three-star result on the first page makes no extra-coins offer.
		Assert.False(Shown("ExtraCoinsButton"));

		// The slow seven-move replay would earn one star, but the three stars already won stay.
		Play("click ResultsReplayButton", "left", "right", "left", "right", "up", "up", "up");
		Assert.Equal(3, LevelManager.instance.GetActiveLevel().GetLevelStars());
	}

	[Fact]
	public void LevelSelect_OpensOnThePageAfterACompletedOne_AndTheEndOfGamePopupShowsOnce()
	{
		// With eleven levels done, the level select opens on the second page.
		CompleteLevelsBeforeBoot(1, "001", "002", "003", "004", "005", "006", "007", "008", "009", "010", "011");
		Boot();
		Play("click LevelSelectButton");
		Assert.Equal("BEACH 2/2", TextOf("PageTitle"));
		Assert.True(Shown("EndOfGamePopup"));

		Play("click LevelSelectBackButton", "click LevelSelectButton");
		Assert.False(Shown("EndOfGamePopup"));
		// Rebooting without reseeding checks that the popup's shown state is saved, not just held
		// for the session.
		Boot();
		Play("click LevelSelectButton");
		Assert.False(Shown("EndOfGamePopup"));
	}

	[Fact]
	public void PrizeBox_CannotBeBoughtWithoutEnoughCoins()
	{
		SaveBeforeBoot(SaveId.GameData, "TotalPoints", 30);
		Boot();
		Assert.False(Pressable("PrizeButton"));
		// With a balance of 30, the button's coin placeholder is filled with "70".
		Assert.Equal(ScriptLocalization.Get("NotEnoughCoinsText").Replace("{[COINS]}", "70"), TextOf("PrizeButton"));
	}

	[Fact]
	public void PrizeBox_ClosingGoesBackToPlayWhenOpenedFromPlay_ElseToTheLevelSelect()
	{
		SaveBeforeBoot(SaveId.GameData, "TotalPoints", 150);
		Boot();
		// Closing the box opened in play returns to play, so the "up" moves the pug from "3,2" to
		// "2,2".
		Play("click PlayButton", "click InGamePrizeButton", "click PrizeCloseButton", "up");
		Assert.Equal("2,2", Pug);

		// This time the box is opened from the main menu, and closing it leads to the level
		// select.
		Play("up", "up", "click PrizeCloseButton", "click ResultsLevelSelectButton", "click LevelSelectBackButton", "click PrizeButton", "click PrizeCloseButton");
		Assert.Equal("LevelSelectScreen", FsmState);
	}

	[Fact]
	public void PrizeBox_GivesCoinsOnceEveryCharacterIsUnlocked()
	{
		// Every prize character is unlocked before boot, so the box can only pay out coins.
		foreach (CharType type in new[] { CharType.Pug_002, CharType.Pug_003, CharType.Pug_005, CharType.Pug_012, CharType.Pug_013, CharType.Pug_014, CharType.Pug_015, CharType.Pug_019, CharType.Pug_025 })
		{
			SaveBeforeBoot(SaveId.CharachterUnlocks, type.ToString(), true);
		}
		SaveBeforeBoot(SaveId.GameData, "TotalPoints", 100);
		Boot();
		Play("click PrizeButton", "click OpenBoxButton");

		Assert.True(Shown("PrizePlayButton"));
		Assert.False(Shown("PlayWithNewCharButton"));
		// The prize label shows the coin balance after opening, suffixed with "c".
		Assert.Equal(TextOf("PrizeName"), PickupManager.instance.GetTotalPoints() + "c");
		Play("click PrizePlayButton");
		Assert.Equal("LevelSelectScreen", FsmState);
	}

	[Fact]
	public void Collectibles_EnoughOfThemUnlockTheirCharacterFromTheBoxForFree_AndPlayGoesOn()
	{
		// The collectible count is keyed by the localized collectible name and starts at one, so
		// one more pickup reaches "2 / 2".
		SaveBeforeBoot(SaveId.Collectible, ScriptLocalization.Get("Collectible_c002"), 1);
		// With every prize character already unlocked, the pending unlock still comes first.
		SaveBeforeBoot(SaveId.CharachterUnlocks, "Pug_002", true);
		Boot(1);
		StartLevel(3);
		Play("right", "up", "tap 2");
		Assert.Equal("2 / 2", TextOf("CollectibleCount"));
		Assert.Equal(ScriptLocalization.Get("UnlockedNewPug"), TextOf("CollectibleInfo"));

		Play("click UnlockCharButton");
		// The box can be opened after the unlock even though no coins were seeded.
		Assert.True(Pressable("OpenBoxButton"));
		Play("click OpenBoxButton", "click PlayWithNewCharButton");
		Assert.True(CharManager.instance.IsCharUnlocked(CharType.Pug_013));
		// The balance stays at zero, so the free unlock charged nothing.
		Assert.Equal(0, PickupManager.instance.GetTotalPoints());
		Assert.Equal(CharType.Pug_013, CharManager.instance.GetActiveChar().character);
		Assert.Equal("StartPlayingGame", FsmState);
		// Play resumes where the pug stood, and the next "up" moves it from "2,1" to "1,1".
		Assert.Equal("2,1", Pug);
		Play("up");
		Assert.Equal("1,1", Pug);
	}
}
