/*
 * Drives the hangar and reward flow through the shared GameTest harness. Each test sets player
 * state through PlayerInfo, LevelRewards or Money, then opens screens with OpenHangar or
 * ScreenController.Show. It then reads labels, child objects and button states back out of the
 * scene. A screen receives its subject in the object array passed to Show, such as the unit for
 * UnitUpgradeScreen or the reward for GainRewardPopup. Order matters: rewards or experience are
 * granted before the hangar opens, and the purchase response changes with whether a menu or a
 * battle is current.
 */
using System.Linq;
using Dordevel;
using Dordevel.Purchasing;
using Dordevel.UI;
using Game;
using Hangar;
using Hangar.CasePanel;
using Hangar.LevelRewards;
using Hangar.Purchases;
using Hangar.UnitsSelector;
using Hangar.UnitUpgrade;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Money = PlayerInfo.Money;

public class UnitsAndRewardsTests : GameTest
{
    [Fact]
    public void UnitsSelector_ShowsEachUnitsCell_AndSelectOpensItsUpgradeScreen()
    {
        // With 50 experience the first cell's bar reads UPGRADE instead of a count. The third
        // unit, with none, reads 0/50, and the second is still locked.
        PlayerInfo.Units.Get("Scout").Gain(50);
        OpenHangar();
        Find<RightBar>().Heroes();
        UnitsSelectorCell[] cells = Find<UnitsSelectorScreen>().GetComponentsInChildren<UnitsSelectorCell>();

        Assert.Equal(3, cells.Length);
        Assert.Equal("UPGRADE", Text(cells[0], "Bar/Value"));
        Assert.True(Child<GameObject>(cells[0], "Selected").activeSelf);
        Assert.True(Child<GameObject>(cells[1], "Lock").activeSelf);
        Assert.Equal("0/50", Text(cells[2], "Bar/Value"));

        // Selecting a cell swaps screens: the upgrade screen opens on that unit and the selector
        // is gone.
        cells[0].Select();
        Assert.Equal("SCOUT", Text(Find<UnitUpgradeScreen>(), "Frame/Name"));
        Assert.Null(Find<UnitsSelectorScreen>());
    }

    [Fact]
    public void UpgradeScreen_ShowsStatsNowAndNext_AndUpgradesOnlyWithTheExperienceAndMoney()
    {
        OpenHangar();
        PlayerInfo.Units.Unit scout = PlayerInfo.Units.Get("Scout");
        // 60 experience covers the 50 the upgrade uses, leaving the 10 checked below. Money starts
        // short of the 100 price, so the first Upgrade only raises the note popup.
        scout.Gain(60);
        ScreenController.Show<UnitUpgradeScreen>(new object[] { scout });
        var screen = Find<UnitUpgradeScreen>();
        // Each stat label shows the current value and then, in colour, the next level's: health
        // 100 to 110, attack 10 to 12.
        Assert.Equal("100<color=#FF210D> > 110</color>", Text(screen, "Frame/Health/Value"));
        Assert.Equal("10<color=#FF210D> > 12</color>", Text(screen, "Frame/Attack/Value"));
        Assert.Equal("100", Text(screen, "Frame/Upgrade/Price/Value"));

        Find<InfoFrame>().Upgrade();
        Assert.Equal(1, scout.Level);
        Assert.Equal("not enough coins", Text(Find<NotePopup>(), "Field/Message"));

        // With 130 coins the upgrade goes through, and the balance passes Check at 30 but fails at
        // 31, which is 130 minus the 100 price. The labels move on a level to 110 > 120.
        Money.Add(Money.Param.Money, 130);
        Find<InfoFrame>().Upgrade();
        Assert.Equal(2, scout.Level);
        Assert.Equal(10, scout.VacantExperience);
        Assert.True(Money.Check(Money.Param.Money, 30) && !Money.Check(Money.Param.Money, 31));
        Assert.Equal("110<color=#FF210D> > 120</color>", Text(screen, "Frame/Health/Value"));
    }

    [Fact]
    public void UpgradeScreen_ChoosesAnUnlockedUnitForTheNextBattle_ButNotALockedOne()
    {
        // Reaching level 4 gives Bastion level 1 through its reward, while Medic stays locked, so
        // Medic's Select button is disabled.
        LevelRewards.CheckRewards(4);
        OpenHangar();
        ScreenController.Show<UnitUpgradeScreen>(new object[] { PlayerInfo.Units.Get("Medic") });
        var screen = Find<UnitUpgradeScreen>();
        Assert.False(Child<UnityEngine.UI.Button>(screen, "Select").interactable);

        // The earlier screen reference is read again after this Show, so it now shows Bastion's
        // Select button.
        ScreenController.Show<UnitUpgradeScreen>(new object[] { PlayerInfo.Units.Get("Bastion") });
        Assert.True(Child<UnityEngine.UI.Button>(screen, "Select").interactable);
        screen.Select();
        ScreenController.Show<BottomBar>();
        Find<BottomBar>().StartFight();
        // Two engine steps let the fight start before the chosen unit is read from GameInfo.
        Engine.Step();
        Engine.Step();

        Assert.Equal("Bastion", GameInfo.PlayerUnit.Info.Name);
    }

    [Fact]
    public void UnitPreview_HasItsOwnTexture_PaintsALockedSkin_TurnsOnDrag_AndATapNearTheCentreOpensTheSelector()
    {
        OpenHangar();
        ScreenController.Show<UnitUpgradeScreen>(new object[] { PlayerInfo.Units.Get("Scout") });
        // The renderer got from UnitRendererController has its own texture, separate from the
        // upgrade screen's. Bastion is not owned here, so every part of it is painted with the
        // Locked material.
        UnitRenderer shown = Find<UnitRenderer>(), locked = UnitRendererController.Get("Bastion", 7);
        Assert.NotSame(shown.Texture, locked.Texture);
        Assert.Equal("ScoutGreen", shown.UnitObject.GetComponentInChildren<Renderer>().sharedMaterial.name);
        Assert.All(locked.UnitObject.GetComponentsInChildren<Renderer>(), r => Assert.Equal("Locked", r.sharedMaterial.name));

        var rotation = Find<UnitRotation>();
        // A 192 px horizontal drag turns the model to a yaw of 324, 36 degrees short of a full
        // turn, compared to two decimals.
        rotation.OnBeginDrag(new PointerEventData());
        rotation.OnDrag(new PointerEventData { delta = new Vector2(192, 0) });
        Assert.Equal(324, shown.UnitObject.transform.localEulerAngles.y, 2);
        // This centre click lands while the drag is still open and opens nothing. After the drag
        // ends, a click at x 1500 is too far from the centre, while one at 1100, 600 opens the
        // selector.
        rotation.OnPointerClick(new PointerEventData { position = new Vector2(960, 540) });
        rotation.OnEndDrag(new PointerEventData());
        rotation.OnPointerClick(new PointerEventData { position = new Vector2(1500, 540) });
        Assert.Null(Find<UnitsSelectorScreen>());
        rotation.OnPointerClick(new PointerEventData { position = new Vector2(1100, 600) });
        Assert.NotNull(Find<UnitsSelectorScreen>());
    }

    [Fact]
    public void LevelUp_ShowsOnlyAGainedLevel_AndCloseFinishesTheAnimationBeforeOpeningTheReward()
    {
        bool closed = false;
        // With no level gained, Show calls the callback at once and never shows the popup.
        LevelUp.Show(() => closed = true);
        Assert.True(closed);
        Assert.Null(Find<LevelUp>());

        // 350 experience reaches level 3, so the popup shows and holds the callback back.
        Experience(350);
        closed = false;
        LevelUp.Show(() => closed = true);
        var popup = Find<LevelUp>();
        Assert.Equal("3", Text(popup, "Level/Text"));
        Engine.Run(0.2f);
        // The first Close, 0.2 s into the animation, only jumps it to its end, so the light is at
        // full scale and the callback is not yet called. The second Close runs the callback, which
        // opens the reward popup on its case, and the level popup hides within 0.3 s.
        popup.Close();
        Assert.Equal(Vector3.one, Child<Transform>(popup, "Light").localScale);
        Assert.False(closed);

        popup.Close();
        Assert.True(closed);
        Assert.True(Child<GameObject>(Find<GainRewardPopup>(), "Case").activeSelf);
        Engine.Run(0.3f);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void CheckRewards_GrantsEachReachedLevelsRewardOnce()
    {
        // The repeated call for the same level grants nothing more. Money stays at 500 rather than
        // 1000, there is one case, and Bastion gets its 50 experience once.
        LevelRewards.CheckRewards(4);
        LevelRewards.CheckRewards(4);

        Assert.True(Money.Check(Money.Param.Money, 500) && !Money.Check(Money.Param.Money, 501));
        Assert.Equal(1, PlayerInfo.PlayerCases.CaseCount);
        Assert.Equal(1, PlayerInfo.Units.Get("Bastion").Level);
        Assert.Equal(50, PlayerInfo.Units.Get("Bastion").VacantExperience);

        // Raising the level to 6 adds the later rewards, whose case is the rare one, at index 1
        // after the common case.
        LevelRewards.CheckRewards(6);
        Assert.Equal("case_rare", PlayerInfo.PlayerCases.Cases[1].CaseID);
    }

    [Fact]
    public void LevelRewardsScreen_ShowsAFieldOfTheRewardsKindAndAPointForEachLevelWithOne()
    {
        OpenHangar();
        Find<PlayerBar>().ShowRewards();
        var screen = Find<LevelRewards>();
        RewardField[] fields = screen.GetComponentsInChildren<RewardField>();

        // There is one field per rewarded level from 2 to 6, each of the class for its reward
        // kind, and the points list those same levels.
        Assert.Equal(new[] { typeof(RewardFieldMoney), typeof(RewardFieldCase), typeof(RewardFieldUnitExperience), typeof(RewardFieldMap), typeof(RewardFieldCase) }, fields.Select(f => f.GetType()));
        Assert.Equal("500", Text(fields[0], "Value"));
        Assert.Equal("common case", Text(fields[1], "Name"));
        Assert.Equal("RareCase", Child<UnityEngine.UI.Image>(fields[4], "Icon").sprite.name);
        Assert.Equal("50", Text(fields[2], "Count"));
        Assert.Equal("City", Text(fields[3], "Name"));
        Assert.Equal(new[] { "2", "3", "4", "5", "6" }, screen.GetComponentsInChildren<RewardPoint>().Select(p => Text(p, "Value")));
    }

    [Fact]
    public void RewardFieldUnit_ReleasesItsPreviewOnHideOrTheClosedPopup_AndLeavesItToItsNextUser()
    {
        OpenHangar();
        // The unit reward's preview is shown on the popup, and backing out must turn it off.
        var unitReward = new Data.LevelReward { Type = Data.LevelReward.RewardType.Unit, Value = "Scout" };
        ScreenController.Show<GainRewardPopup>(new object[] { unitReward });
        UnitRenderer rewardPreview = Find<UnitRenderer>();
        Find<GainRewardPopup>().OnBackPressed();
        Assert.False(rewardPreview.gameObject.activeSelf);
        ScreenController.Show<GainRewardPopup>(new object[] { unitReward });
        // Showing a map reward in the same popup replaces the unit field and releases its preview,
        // so the upgrade screen can take it for Medic.
        ScreenController.Show<GainRewardPopup>(new object[] { new Data.LevelReward { Type = Data.LevelReward.RewardType.Map, Value = "1" } });
        ScreenController.Show<UnitUpgradeScreen>(new object[] { PlayerInfo.Units.Get("Medic") });
        UnitRenderer upgradePreview = Find<UnitRenderer>();

        // A later unit reward popup must not take the preview back from the upgrade screen, which
        // still shows Medic.
        ScreenController.Show<GainRewardPopup>(new object[] { unitReward });
        Assert.True(upgradePreview.gameObject.activeSelf);
        Assert.Equal("Medic", upgradePreview.UnitObject.Info.Name);
    }

    [Fact]
    public void CaseBoost_CostsACrystalPer720SecondsLeft_AndOpensACaseForCrystalsOrHourlyAds()
    {
        PlayerInfo.PlayerCases.Add("case_common");
        PlayerInfo.PlayerCases.Add("case_rare");
        OpenHangar();
        var panel = Find<CasePanel>();
        // The common case shows a timer just under three hours. 10800 s left divided by 720 s per
        // crystal gives the 15 crystal price.
        panel.Open(0);
        var boost = Find<CaseBoost>();
        Assert.Equal("COMMON CASE", Text(boost, "Title"));
        Assert.StartsWith("02:59:5", Text(boost, "Timer"));
        Assert.Equal("15", Text(boost, "Money/Price"));

        // With no crystals the boost fails with a note. After 20 are added it costs 15, leaving 5,
        // closes the boost panel and sets the row's time to zero.
        boost.MoneyBoost();
        Assert.Equal("NOT ENOUGH CRYSTALS", Text(Find<NotePopup>(), "Field/Message"));
        Money.Add(Money.Param.PremiumMoney, 20);
        boost.MoneyBoost();
        Assert.True(Money.Check(Money.Param.PremiumMoney, 5) && !Money.Check(Money.Param.PremiumMoney, 6));
        Assert.False(boost.gameObject.activeSelf);
        Assert.Equal("00:00:00", Text(panel, "Row/Time"));

        PlayerInfo.PlayerCases.CaseRow rare = PlayerInfo.PlayerCases.Cases[1];
        // The rare case is set to open in 90 minutes and boosted once directly. One AdBoost then
        // leaves the panel open with under 30 minutes to go, and a second closes it.
        rare.OpenAt = Default.Utils.SynchronizedTime.Time.AddMinutes(90);
        PlayerInfo.PlayerCases.CaseBoost(rare);
        panel.Open(1);
        boost.AdBoost();
        Assert.True(boost.gameObject.activeSelf);
        Assert.StartsWith("00:29:5", Text(boost, "Timer"));
        boost.AdBoost();
        Assert.False(boost.gameObject.activeSelf);
    }

    [Fact]
    public void BoughtNoAds_IsSavedHiddenAndConfirmedOnlyInTheMenu()
    {
        OpenHangar();
        GameObject button = Child<GameObject>(Find<RightBar>(), "NoAds");

        // Buying no_ads in the menu saves the flag to prefs, hides the NoAds button and confirms
        // with a purchase popup.
        PurchasesManager.OnBuyed(new PurchaseInfo("no_ads"));
        Assert.Equal(1, SavePrefs.GetInt("no_ads", 0));
        Assert.False(button.activeSelf);
        Assert.NotNull(Find<PurchasePopup>());

        // Once a battle is running, a purchase response opens no popup.
        Battle(("Scout", 0));
        PurchasesManager.OnBuyed(new PurchaseInfo("coins"));
        Assert.Null(Find<PurchasePopup>());
    }
}
