/*
 * Checks the hangar scenes: the bottom and right bars, the maps screen, the fight flow with its
 * connection check, the settings window, the name edit and the note popup. Each test opens the
 * menu scene through OpenHangar and then reads child texts and active flags by the paths the
 * prefabs use, and checks analytics events through the Amplitude event list.
 */
using System.Linq;
using Default;
using Dordevel;
using Game;
using Game.UI;
using Hangar;
using Hangar.MapsScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using MapInfo = Hangar.MapsScreen.MapInfo;

public class HangarTests : GameTest
{
    /// <summary>
    /// True when an event of that name was logged with the property key set to the value.
    /// </summary>
    private static bool Logged(string name, string key, string value) =>
        Amplitude.Instance.Events.Any(e => e.name == name && Equals(e.properties[key], value));

    [Fact]
    public void Hangar_OpensTheBottomBarWithItsPanels_AndTheSelectedMapsLocalizedNameAndType()
    {
        LoadParams.MapId = 1;
        Localizator.SetLanguage(SystemLanguage.Russian);

        OpenHangar();

        var bar = Find<BottomBar>();
        // MapId 1 is the Forest, shown here in Russian together with its label and battle type.
        Assert.Equal("Лес", Text(bar, "Map/Name"));
        Assert.Equal("карта:", Text(bar, "Map/Label"));
        Assert.Equal("командный бой", Text(bar, "Map/TypeName"));
        Assert.Equal("Player", Text(Find<PlayerBar>(), "Nickname"));
        Assert.NotNull(Find<Hangar.CasePanel.CasePanel>());
        Assert.NotNull(Find<RightBar>());
        // The camera takes the HalfRight position given to it in the menu scene setup.
        Assert.Equal(new Vector3(4, 3, -8), Find<HangarCamera>().transform.position);
    }

    [Fact]
    public void Hangar_AfterALevelUp_ShowsWhatItGrantedInItsBars_AndTheWalletFollowsAPayment()
    {
        OpenHangar();
        PlayerPrefs.SetInt("player_experience", 600);
        // Opening the hangar a second time loads the raised experience, so the level-ups since the
        // first opening show as grants in the bars.
        OpenHangar();

        Assert.True(Child<GameObject>(Find<RightBar>(), "HeroesNote").activeSelf);
        Assert.True(Child<GameObject>(Find<Hangar.CasePanel.CasePanel>(), "Row").activeSelf);
        var bar = Find<BottomBar>();
        Assert.Equal("500", Text(bar, "MoneyBar/Money/Label"));
        Assert.Equal("0", Text(bar, "MoneyBar/PremiumMoney/Label"));

        PlayerInfo.Money.Add(PlayerInfo.Money.Param.Money, -100);
        Engine.Step();
        // One frame is enough for the wallet label to follow the payment.
        Assert.Equal("400", Text(bar, "MoneyBar/Money/Label"));
    }

    [Fact]
    public void MapsScreen_ShowsEachSlotMissingLockedOrSelectable_AndSelectingStoresTheMap()
    {
        OpenHangar();
        var bar = Find<BottomBar>();
        bar.Maps();
        var screen = Find<MapsScreen>();
        MapField[] fields = screen.GetComponentsInChildren<MapField>();

        Assert.True(Child<GameObject>(fields[1], "Info").activeSelf);
        Assert.True(Child<GameObject>(fields[2], "Lock").activeSelf);
        Assert.Equal("1000", Text(fields[2], "Lock/Value"));
        Assert.True(Child<GameObject>(fields[3], "Missing").activeSelf);
        fields[2].Select();
        fields[3].Select();
        // Selecting the locked slot or the missing one leaves the stored map at 0.
        Assert.Equal(0, LoadParams.MapId);

        fields[1].ShowInfo();
        Assert.Equal("Thickets to hide in", Text(Find<MapInfo>(), "Description"));
        Find<MapInfo>().OnBackPressed();
        fields[1].Select();
        Assert.Equal(1, LoadParams.MapId);
        // A successful choice stores the map and closes the screen.
        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal("Forest", Text(bar, "Map/Name"));
        Assert.True(Logged("map_select", "map", "map_forest"));
    }

    [Fact]
    public void Fight_ChecksTheConnection_ThenMakesTheTeamsLoadsTheMapAndLogsTheStart()
    {
        OpenHangar();
        Application.internetReachability = NetworkReachability.NotReachable;
        Find<BottomBar>().Fight();
        Engine.Step();
        Assert.Equal("no connection", Text(Find<CheckConnectionPopup>(), "Message"));
        // Without a connection, Fight shows the popup and the menu scene stays.
        Assert.Equal("Menu_scene", SceneManager.GetActiveScene().name);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Find<BottomBar>().Fight();
        Engine.Step();
        Engine.Step();

        Assert.Equal("Desert", SceneManager.GetActiveScene().name);
        // With a connection, two frames later the Desert is loaded with three units per team.
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, TeamsInfo.Members.Select(m => m.Team));
        Assert.Equal("Player", GameInfo.PlayerUnit.UnitController.Name);
        Assert.Equal("Scout", GameInfo.PlayerUnit.Info.Name);
        // Every unit gets its own object name.
        Assert.Equal(6, GameInfo.Units.Select(u => u.name).Distinct().Count());
        Assert.True(Logged("battle_start", "map", "map_desert") && Logged("battle_start", "unit", "Scout"));
    }

    [Fact]
    public void Settings_KeepTheSoundMusicAndJoystickChoices_AndSwitchTheLanguage()
    {
        OpenHangar();
        Find<RightBar>().Settings();
        var settings = Find<SettingsWindow>();
        Assert.Equal("ON", Text(settings, "Sound/Label"));

        Child<Toggle>(settings, "Joystick").isOn = true;
        // Each toggle is set and its handler then called with the same value.
        settings.LockJoystick(true);
        Child<Toggle>(settings, "Sound").isOn = false;
        settings.Sound(false);
        Child<Toggle>(settings, "Music").isOn = false;
        settings.Music(false);
        Assert.Equal(0, SoundManager.GetSoundLevel());
        Assert.Equal(0, SoundManager.GetMusicLevel());
        Assert.True(InputJoystick.LockCenter);
        Assert.Equal("OFF", Text(settings, "Music/Label"));
        Assert.Equal("ON", Text(settings, "Joystick/Label"));

        settings.Language();
        Assert.Equal("РУССКИЙ", Text(settings, "Language"));
        Assert.Equal("ВЫКЛ", Text(settings, "Sound/Label"));
        settings.Language();
        Assert.Equal("ENGLISH", Text(settings, "Language"));

        // A third switch leaves Russian on, so the restart shows the language kept along with
        // sound and music off.
        settings.Language();
        Engine.Reset();
        Assert.Equal(0, SoundManager.GetSoundLevel() + SoundManager.GetMusicLevel());
        Assert.Equal(SystemLanguage.Russian, Localizator.GetLanguage());
    }

    [Fact]
    public void NameEdit_KeepsOnlyThreeToElevenCharacters_AndWarnsUnderThree()
    {
        OpenHangar();
        Find<RightBar>().Settings();
        Engine.Step();
        var edit = Find<NameEdit>();
        var input = edit.GetComponent<InputField>();
        var warning = Child<Text>(edit, "Warning");
        Assert.Equal("Player", input.text);

        input.text = "Al";
        edit.OnEdit();
        edit.OnEditEnd();
        Assert.True(warning.gameObject.activeSelf);
        // "Al" is two characters, under the three-character minimum.
        Assert.Equal("At least 3 letters", warning.text);
        input.text = "Alexandrovich";
        edit.OnEditEnd();
        // "Alexandrovich" has 13 characters, more than 11, so the name stays "Player".
        Assert.Equal("Player", PlayerInfo.PlayerStatistics.Name);

        input.text = "Ace";
        edit.OnEdit();
        edit.OnEditEnd();
        Assert.False(warning.gameObject.activeSelf);
        Assert.Equal("Ace", PlayerInfo.PlayerStatistics.Name);
    }

    [Fact]
    public void RightBar_ShowsTheHeroesNoteOnlyWhenAUnitCanLevelUp_AndDropsNoAdsOnceSaved()
    {
        OpenHangar();
        var bar = Find<RightBar>();
        GameObject note = Child<GameObject>(bar, "HeroesNote"), noAds = Child<GameObject>(bar, "NoAds");
        Assert.False(note.activeSelf);
        Assert.True(noAds.activeSelf);

        // The Bastion starts at level 0; gaining 100 makes a level-up possible, and the saved
        // no_ads flag hides its button on Refresh.
        PlayerInfo.Units.Get("Bastion").Gain(100);
        SavePrefs.SetInt("no_ads", 1);
        bar.Refresh();
        Assert.True(note.activeSelf);
        Assert.False(noAds.activeSelf);
    }

    [Fact]
    public void NotePopup_SizesToItsTextWithinMaxWidth_AndHidesOnAKeyAfterItsGraceTime()
    {
        NotePopup.Show(new Vector3(100, 100, 0), new Vector3(10, 20, 0), NotePopup.Allow.RightBottom, "Short");
        var popup = Find<NotePopup>();
        var field = Child<RectTransform>(popup, "Field");
        Engine.Step();
        Assert.Equal(60, field.sizeDelta.x);
        Assert.Equal(88.8f, field.sizeDelta.y, 3);
        Assert.Equal(1, field.pivot.x);
        // With RightBottom the field's pivot sits at its right edge, and it is placed at the point
        // plus the offset: (100 + 10, 100 + 20).
        Assert.Equal(new Vector3(110, 120, 0), field.position);

        NotePopup.Show(Vector3.zero, Vector3.zero, NotePopup.Allow.Center, new string('a', 30));
        Engine.PressAnyKey();
        Engine.Step();
        // Thirty characters push the width to the 300 maximum.
        Assert.Equal(300, field.sizeDelta.x);
        Engine.Run(0.2f);
        // A key pressed right after Show falls inside the grace time and does not hide the popup.
        Assert.True(popup.gameObject.activeSelf);

        Engine.PressAnyKey();
        Engine.Run(0.3f);
        // A key pressed after the grace time hides it within 0.3 seconds.
        Assert.False(popup.gameObject.activeSelf);
    }
}
