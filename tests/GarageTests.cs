// Garage and menus: lobby settings, difficulty, car select, buying, upgrades, map select.
using UnityEngine;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Each prefix completes to a "click &lt;path&gt;" command when a child path is appended. Up
    /// builds on Cars because the upgrade buttons sit inside the car-select panel. Commands are
    /// joined with "\n" into one script, and GameRun.Run returns only the text that script printed.
    /// </summary>
    const string Lobby = "click Canvas/UI_Lobby/Root/", Set = "click Canvas/UI_Setting/", Cars = "click Canvas/UI_SelectCar/Root/",
        Up = Cars + "Attribute/Root/BG/", Map = "click Canvas/UI_SelectMap/Root/";

    [Fact]
    public void LobbySettingsSwitchMusicAndControlsAndKeepThem()
    {
        using var game = new GameRun();
        // "show" prints each open panel as "[Name]", followed by indented "path: kind" lines. On a
        // fresh save the keypad choice is drawn as its Enabled image (the selected one), and music
        // is on, since MusicBtn rather than MuteBtn is listed.
        string shown = game.Run(Lobby + "SettingBtn\nshow");
        Assert.Contains("[UI_Setting]\n  Mask: button\n  Root/BG/KeypadBtn/Enabled: image", shown);
        Assert.Contains("Root/BG/MusicBtn/MusicBtn: button", shown);
        // GameNode holds the in-race buttons (ContinueBtn and the rest, see the race tests), so it
        // must stay hidden when settings open from the lobby.
        Assert.DoesNotContain("GameNode", shown);

        // Music on: the sound comes back when the panel closes, and the police radio of cars 2 and 3 prints.
        shown = game.Run(Set + "Mask\n" + Lobby + "SettingBtn\n" + Set + "Mask\n" + Lobby + "StartBtn\n" + Cars + "NextBtn\n" + Cars + "NextBtn\n" + Cars + "NextBtn\nshow");
        // Clicking Mask closes the panel. StartBtn then opens car select on car 0, and the three
        // NextBtn clicks step it 0→1→2→3.
        Assert.DoesNotContain("[UI_Setting]", shown);
        Assert.Contains("sound: policeRadio", shown);

        // Each toggle swaps which child is printed: the chosen control mode shows its Enabled
        // image and the other becomes a button, while muting replaces MusicBtn with MuteBtn.
        shown = game.Run(Cars + "SettingBtn\n" + Set + "Root/BG/MusicBtn/MusicBtn\n" + Set + "Root/BG/TiltBtn/TiltBtn\nshow");
        Assert.Contains("Root/BG/KeypadBtn/KeypadBtn: button\n  Root/BG/TiltBtn/Enabled: image", shown);
        Assert.Contains("Root/BG/MusicBtn/MuteBtn: button", shown);

        // Muted, cars 2 and 3 again print nothing, from the radio's first source or its copy.
        shown = game.Run(Set + "Mask\nwait 1.1\n" + Cars + "LastBtn\n" + Cars + "NextBtn\nshow");
        // From car 3, LastBtn goes to 2 and NextBtn back to 3, which is Police in the name order
        // used further down.
        Assert.Contains("showroom: Police", shown);
        Assert.DoesNotContain("sound:", shown);
        // SaveFile calls PlayerPrefs.Save first, so settings changed in this session are flushed
        // before the file is read. Both switches are stored as strings, not ints.
        Assert.Contains("string IsMusic=False", game.SaveFile());
        Assert.Contains("string KeypadOrTile=False", game.SaveFile());

        // Restart quits and starts a new session on the same PlayerPrefs file, so anything still
        // shown afterwards must have come from the save.
        game.Restart();
        shown = game.Run(Lobby + "SettingBtn\nshow");
        Assert.Contains("Root/BG/TiltBtn/Enabled: image", shown);
        Assert.Contains("Root/BG/MusicBtn/MuteBtn: button", shown);
    }

    [Fact]
    public void DifficultyButtonTogglesThePanelThatSavesTheLevelAndExitQuits()
    {
        // A prefix for the three difficulty buttons inside the difficulty panel.
        const string Diff = "click Canvas/UI_Difficulty/Root/BG/";
        using var game = new GameRun();
        string shown = game.Run(Lobby + "DifficultyBtn\nshow");
        // With no Difficulty in the save, High is the entry drawn as selected (its Enabled image)
        // and Low and Med are clickable.
        Assert.Contains("[UI_Difficulty]\n  Root/BG/LowBtn/LowBtn: button\n  Root/BG/MedBtn/MedBtn: button\n  Root/BG/HighBtn/Enabled: image", shown);

        shown = game.Run(Diff + "LowBtn/LowBtn\nshow");
        // The chosen entry becomes an Enabled image with a full check sprite, and High turns back
        // into a button. Low stores 0 and High stores 1.
        Assert.Contains("  Root/BG/LowBtn/Enabled: image fill 1.0 sprite check\n  Root/BG/MedBtn/MedBtn: button\n  Root/BG/HighBtn/HighBtn: button", shown);
        Assert.Contains("int Difficulty=0", game.SaveFile());
        game.Run(Diff + "HighBtn/HighBtn");
        Assert.Contains("int Difficulty=1", game.SaveFile());

        // A second click on DifficultyBtn closes the panel instead of reopening it, leaving the
        // lobby first in the printed output.
        shown = game.Run(Lobby + "DifficultyBtn\nshow");
        Assert.StartsWith("[UI_Lobby]", shown);
        Assert.DoesNotContain("[UI_Difficulty]", shown);

        game.Run(Lobby + "ExitBtn");
        // ExitBtn only sets Engine.QuitRequested; the run keeps going so the assertion can read
        // it.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void CarSelectWrapsOverSevenCarsWithLockPriceRadioAndStats()
    {
        using var game = new GameRun();
        // LastBtn from car 0 wraps to car 6, Ambulance. A locked car shows its 8000 price, the
        // Unlock image and BuyBtn instead of SelectBtn.
        string shown = game.Run(Lobby + "StartBtn\n" + Cars + "LastBtn\nshow");
        Assert.Contains("Root/UnlockGold/Text: \"8000\"\n  Root/Unlock: image", shown);
        Assert.Contains("Root/BuyBtn: button", shown);
        Assert.DoesNotContain("SelectBtn", shown);
        // Stat lines read "Lv.<level> / <cap>". Max speed and acceleration cap at 5 and HP at 2,
        // and Ambulance's level-0 values are 140, 2 and 3.
        Assert.Contains("\"Lv.0 / 5     最大速度 : 140\"", shown);
        Assert.Contains("\"Lv.0 / 5     加速度 : 2\"", shown);
        Assert.Contains("\"Lv.0 / 2     生命值 : 3\"", shown);
        Assert.Contains("showroom: Ambulance", shown);

        // NextBtn from car 6 wraps to car 0, Taxi, which a fresh save has unlocked, with base
        // speed 80.
        shown = game.Run(Cars + "NextBtn\nshow");
        Assert.Contains("Root/SelectBtn: button", shown);
        Assert.DoesNotContain("Unlock", shown);
        Assert.Contains("最大速度 : 80", shown);
        Assert.Contains("showroom: Taxi", shown);

        // Cars 2 and 3 play the radio, car 4 stops it.
        AudioSource radio = GameManagers.Current.SoundManager.clips[5];
        // Car 1 prints no sound, cars 2 and 3 print one radio line each, and leaving for car 4
        // stops the source the test holds.
        Assert.Equal("", game.Run(Cars + "NextBtn"));
        Assert.Equal("sound: policeRadio\nsound: policeRadio\n", game.Run(Cars + "NextBtn\n" + Cars + "NextBtn"));
        Assert.True(radio.isPlaying);
        game.Run(Cars + "NextBtn");
        Assert.False(radio.isPlaying);

        // The table turns the shown car while the panel is open.
        Transform car = GameManagers.Current.UISceneManager.CurrentCar.transform;
        // Half a second of simulated time must change the showroom car's yaw, so the turntable
        // runs while the panel is open.
        float before = car.localEulerAngles.y;
        game.Run("wait 0.5");
        Assert.NotEqual(before, car.localEulerAngles.y);
    }

    [Fact]
    public void BuyingUnlocksForGoldOrTipsTheMissingGoldWithAWayToCoins()
    {
        // The save starts with exactly 2000 gold.
        using var game = new GameRun("int Gold=2000\n");
        // Buying car 1 (SUV) spends all 2000, shown as 0. The car then offers SelectBtn and drops
        // the lock.
        string shown = game.Run(Lobby + "StartBtn\n" + Cars + "NextBtn\n" + Cars + "BuyBtn\nshow");
        Assert.Contains("Root/Gold/Text: \"0\"", shown);
        Assert.Contains("Root/SelectBtn: button", shown);
        Assert.DoesNotContain("Unlock", shown);

        // Car 2 with 0 gold opens a tip naming a 3000 shortfall, so its price is 3000. Clicking
        // Mask closes the tip.
        shown = game.Run(Cars + "NextBtn\n" + Cars + "BuyBtn\nshow");
        Assert.Contains("[UI_Tips]\n  Mask: button\n  Root/Content: \"当前金币不足\\n\\n缺少3000金币\"", shown);
        Assert.DoesNotContain("[UI_Tips]", game.Run("click Canvas/UI_Tips/Mask\nshow"));

        // CoinsBtn on the tip closes it and opens the get-coins panel showing the current gold;
        // BackBtn closes that panel too.
        shown = game.Run(Cars + "BuyBtn\nclick Canvas/UI_Tips/Root/CoinsBtn\nshow");
        Assert.DoesNotContain("[UI_Tips]", shown);
        Assert.Contains("[UI_GetCoins]\n  Root/Gold/Text: \"0\"", shown);
        Assert.DoesNotContain("[UI_GetCoins]", game.Run("click Canvas/UI_GetCoins/Root/BackBtn\nshow"));

        game.Restart();
        shown = game.Run(Lobby + "StartBtn\n" + Cars + "NextBtn\nshow");
        // After a restart the SUV is still unlocked, so the purchase reached the save.
        Assert.Contains("showroom: SUV", shown);
        Assert.Contains("Root/SelectBtn: button", shown);
    }

    [Fact]
    public void UpgradesSpendGoldUpToTheCapOrTipNotEnough()
    {
        // SelectCarId=1 makes car select open on the SUV, whose HP is saved at level 1 of 2.
        using var game = new GameRun("int Gold=1200\nint SelectCarId=1\nstring SUVAttributeLv=Speed:0,Power:0,HP:1\n");
        string shown = game.Run(Lobby + "StartBtn\n" + Up + "HP/LevelUp\nshow");
        // HP 1→2 costs 1000 (1200→200) and gives HP 5. At the cap, LevelUp is replaced by the NoUp
        // image.
        Assert.Contains("Root/Gold/Text: \"200\"", shown);
        Assert.Contains("HP/Content: \"Lv.2 / 2     生命值 : 5\"\n  Root/Attribute/Root/BG/HP/NoUp: image", shown);
        Assert.DoesNotContain("HP/LevelUp", shown);

        // Speed 0→1 costs 200 (200→0) and raises the SUV from 90 to 95. The button then shows 400
        // for the next level.
        shown = game.Run(Up + "MaxSpeed/LevelUp\nshow");
        Assert.Contains("Root/Gold/Text: \"0\"", shown);
        Assert.Contains("\"Lv.1 / 5     最大速度 : 95\"\n  Root/Attribute/Root/BG/MaxSpeed/LevelUp: button\n  Root/Attribute/Root/BG/MaxSpeed/LevelUp/Text: \"400\"", shown);

        shown = game.Run(Up + "MaxSpeed/LevelUp\nshow");
        // With 0 gold the upgrade opens a not-enough tip and the level stays at 1.
        Assert.Contains("Root/Content: \"金币不足\"", shown);
        Assert.Contains("\"Lv.1 / 5     最大速度 : 95\"", shown);

        game.Restart();
        shown = game.Run(Lobby + "StartBtn\nshow");
        Assert.Contains("最大速度 : 95", shown);
        Assert.Contains("Lv.2 / 2     生命值 : 5", shown);
    }

    [Fact]
    public void MapSelectGoesBackToTheSameCarOrStartsTheDayOrNightRace()
    {
        // The save has 70 gold and only cars 0 and 1 unlocked, so SelectBtn on car 1 goes straight
        // to map select.
        using var game = new GameRun("int Gold=70\nstring CarUnlock=True,True,False,False,False,False,False\n");
        string shown = game.Run(Lobby + "StartBtn\n" + Cars + "NextBtn\n" + Cars + "SelectBtn\nshow");
        Assert.StartsWith("[UI_SelectMap]", shown);
        Assert.Contains("Root/Gold/Text: \"70\"", shown);
        // Each map button shows its difficulty and its reward multiplier; the race tests check
        // 1.5× for day and 2× for night.
        Assert.Contains("DayBtn/Text: \"难度: 普通\\n通关奖励: 1.5倍\"", shown);
        Assert.Contains("NightBtn/Text: \"难度: 困难\\n通关奖励: 2倍\"", shown);

        // BackBtn returns to car select on the same car, not on car 0.
        shown = game.Run(Map + "BackBtn\nshow");
        Assert.StartsWith("[UI_SelectCar]", shown);
        Assert.Contains("showroom: SUV", shown);

        shown = game.Run(Cars + "SelectBtn\n" + Map + "SelectMap/NightBtn\nwait 1\nshow");
        // After choosing a map and waiting 1 s, the travel sound prints before the game panel
        // appears.
        Assert.StartsWith("sound: travel\n[UI_Game]", shown);
        Assert.Equal(1, GameManagers.Current.CurrentPlayer.carIndex);
        // The night map turns the scene light off and stores Difficulty=1, overwriting whatever
        // the difficulty panel had set.
        Assert.False(GameManagers.Current.light.activeSelf);
        Assert.Contains("int Difficulty=1", game.SaveFile());

        game.Restart();
        // No NextBtn is needed after the restart, because the chosen car was saved. The day map
        // keeps the light on and stores 0.
        shown = game.Run(Lobby + "StartBtn\n" + Cars + "SelectBtn\n" + Map + "SelectMap/DayBtn\nwait 1\nshow");
        Assert.StartsWith("sound: travel\n[UI_Game]", shown);
        Assert.Equal(1, GameManagers.Current.CurrentPlayer.carIndex);
        Assert.True(GameManagers.Current.light.activeSelf);
        Assert.Contains("int Difficulty=0", game.SaveFile());
    }

    [Fact]
    public void EachCarKeepsItsOwnUpgradeLevelsInTheSave()
    {
        // The array order matches the car indices 0–6 used by NextBtn.
        string[] names = { "Taxi", "SUV", "FireTruck", "Police", "SnowTruck", "Monster", "Ambulance" };
        string save = "int Gold=9999\n";
        for (int i = 0; i < 7; i++)
        {
            // Every car gets different levels: Speed is i%3 and Power is i/3 (0,0,0,1,1,1,2). For
            // example, i=4 (SnowTruck) gives Speed:1,Power:1.
            save += "string " + names[i] + "AttributeLv=Speed:" + i % 3 + ",Power:" + i / 3 + ",HP:0\n";
        }
        using var game = new GameRun(save);
        game.Run(Lobby + "StartBtn");
        for (int i = 0; i < 7; i++)
        {
            // Each round prints the current car, raises that car's HP by one, then pages to the
            // next car. The seventh NextBtn wraps back to car 0.
            string shown = game.Run("show\n" + Up + "HP/LevelUp\n" + Cars + "NextBtn");
            Assert.Contains("showroom: " + names[i], shown);
            // Max speed is 80 + 10·i base, plus 5 per speed level. For i=4 that is 80 + 40 + 5·1 =
            // 125.
            Assert.Contains("\"Lv." + i % 3 + " / 5     最大速度 : " + (80 + 10 * i + 5 * (i % 3)) + "\"", shown);
            Assert.Contains("\"Lv." + i / 3 + " / 5     加速度 : ", shown);
        }
        string saved = game.SaveFile();
        for (int i = 0; i < 7; i++)
        {
            // Only HP changed (0→1) for each car, and the other two levels were written back
            // unchanged.
            Assert.Contains("string " + names[i] + "AttributeLv=Speed:" + i % 3 + ",Power:" + i / 3 + ",HP:1\n", saved);
        }
    }

    [Fact]
    public void AnOpenTipClosesWhenThePlayerPagesOrGoesOn()
    {
        using var game = new GameRun();
        // On a fresh save the SUV is locked and gold is 0, so BuyBtn opens the tip.
        Assert.Contains("[UI_Tips]", game.Run(Lobby + "StartBtn\n" + Cars + "NextBtn\n" + Cars + "BuyBtn\nshow"));
        // Paging to another car closes an open tip.
        string shown = game.Run(Cars + "LastBtn\nshow");
        Assert.Contains("showroom: Taxi", shown);
        Assert.DoesNotContain("[UI_Tips]", shown);

        // A Power upgrade on the Taxi with 0 gold also opens the tip, and going on to map select
        // closes it.
        Assert.Contains("[UI_Tips]", game.Run(Up + "Power/LevelUp\nshow"));
        shown = game.Run(Cars + "SelectBtn\nshow");
        Assert.StartsWith("[UI_SelectMap]", shown);
        Assert.DoesNotContain("[UI_Tips]", shown);
    }
}
