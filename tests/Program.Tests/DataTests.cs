/*
 * Checks saved player data: wallet checks and payments, experience levels and progress, the
 * next-level reward icon, state kept over a restart, and a new player's units and cases.
 */
using Data;
using Game;
using Hangar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Money = PlayerInfo.Money;

public class DataTests : GameTest
{
    [Fact]
    public void Money_ChecksAndAddsByCurrencyOrPrice_AndANegatedPricePays()
    {
        var price = new PlayerInfo.Price { Type = Money.Param.Money, Value = 250 };
        Money.Add(Money.Param.Money, 300);

        Assert.True(Money.Check(price));
        // Adding the negated price pays it, leaving 300 − 250 = 50.
        Money.Add(-price);
        Assert.False(Money.Check(price));
        Assert.True(Money.Check(Money.Param.Money, 50));
        Assert.False(Money.Check(Money.Param.Money, 51));
        // No premium money was added, so even 1 fails.
        Assert.False(Money.Check(Money.Param.PremiumMoney, 1));
    }

    [Fact]
    public void PlayerLevel_FollowsTheExperienceThresholds_AndItsProgressToTheNext()
    {
        Experience(0);
        Assert.Equal(1, PlayerInfo.PlayerLevel.Level);
        Assert.Equal(0, PlayerInfo.PlayerLevel.ExpAmountToLevelUp);

        Experience(200);
        Assert.Equal(2, PlayerInfo.PlayerLevel.Level);
        // 0.5 at 200 experience, with level 3 at 300, fits a level-2 threshold of 100 if progress
        // runs linearly between thresholds.
        Assert.Equal(0.5f, PlayerInfo.PlayerLevel.ExpAmountToLevelUp);
        Assert.Equal(300, PlayerLevelsList.ExpToLevel(3));

        Experience(5000);
        Assert.Equal(PlayerLevelsList.MaxLevel, PlayerInfo.PlayerLevel.Level);
        // Past the last level the progress reads 1.
        Assert.Equal(1, PlayerInfo.PlayerLevel.ExpAmountToLevelUp);
    }

    [Fact]
    public void NextLevelReward_ShowsTheNextLevelsRewardOfEachType_AndHidesWithoutOne()
    {
        NextLevelReward next = Object.Instantiate(Resources.Load<PlayerBar>("PlayerBar")).GetComponentInChildren<NextLevelReward>();
        // Sets the experience, shows the reward and returns its icon name, or null if the reward
        // hid itself.
        string Icon(int experience)
        {
            Experience(experience);
            next.Show();
            return next.gameObject.activeSelf ? Child<Image>(next, "Icon").sprite.name : null;
        }

        Assert.Equal("Coin", Icon(0));
        Assert.Equal("CommonCase", Icon(100));
        Assert.Equal(0.9f, next.GetComponent<Image>().color.r, 3);
        Assert.Equal("BastionIcon", Icon(300));
        Assert.Equal("ClassicType", Icon(600));
        Assert.Equal("RareCase", Icon(1000));
        // At 1500 no next reward exists, so the reward hides.
        Assert.Null(Icon(1500));
    }

    [Fact]
    public void PlayerState_SurvivesARestartOfTheProgram()
    {
        Money.Add(Money.Param.PremiumMoney, 7);
        PlayerInfo.PlayerStatistics.Name = "Ace";
        LoadParams.MapId = 2;

        // Engine.Reset alone leaves PlayerPrefs in place, as GameTest's constructor wipes them in
        // a separate call.
        Engine.Reset();

        Assert.True(Money.Check(Money.Param.PremiumMoney, 7));
        Assert.Equal("Ace", PlayerInfo.PlayerStatistics.Name);
        Assert.Equal(2, LoadParams.MapId);
    }

    [Fact]
    public void NewPlayer_HasTheFirstUnitSelectedAtLevelOne_AndTheOthersLocked()
    {
        Assert.Equal("Scout", PlayerInfo.Units.SelectedUnit.Name);
        Assert.Same(PlayerInfo.Units.SelectedUnit, PlayerInfo.Units.Get("Scout"));
        // Only the selected Scout is available, and the Bastion is at level 0, locked.
        Assert.Equal(new[] { PlayerInfo.Units.SelectedUnit }, PlayerInfo.Units.GetAllAvailable());
        Assert.Equal(0, PlayerInfo.Units.Get("Bastion").Level);
        Assert.Null(PlayerInfo.Units.Get("Nobody"));
        Assert.Equal(0, PlayerInfo.PlayerCases.CaseCount);
    }
}
