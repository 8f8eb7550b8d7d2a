// A race through the start's typed commands. A test may place the player car, a spawned pickup or
// an AI car where the stand-in physics makes them touch; everything else comes from the game.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// A path prefix for the in-race panel's controls.
    /// </summary>
    const string Ui = "Canvas/UI_Game/Root/";
    const string Result = "Canvas/UI_GameOver/Root/BG/";
    /// <summary>
    /// These shorthands read GameManagers.Current on every access, so they follow the new scene
    /// after a restart or a restarted race.
    /// </summary>
    static GameManagers Gm => GameManagers.Current;
    static Car Player => Gm.CurrentPlayer;
    static Vector3 Pos => Player.transform.position;

    /// <summary>Lobby, car 0, a map, then past the half-second loading and the two-second intro.</summary>
    static GameRun Race(string map = "Day", string save = null)
    {
        var game = new GameRun(save);
        game.Run("click Canvas/UI_Lobby/Root/StartBtn\nclick Canvas/UI_SelectCar/Root/SelectBtn\n"
            + "click Canvas/UI_SelectMap/Root/SelectMap/" + map + "Btn\nwait 2.6");
        return game;
    }

    /// <summary>
    /// Reads the fill of the Image on the object at path, which is how the bars and the recovery
    /// cooldown are measured.
    /// </summary>
    static float Fill(string path) => Session.Lookup(path).GetComponent<Image>().fillAmount;
    /// <summary>
    /// Counts the empty-heart sprites in printed "show" output, which equals the HP lost.
    /// </summary>
    static int EmptyHp(string shown) => Regex.Matches(shown, "sprite hp_empty").Count;
    /// <summary>
    /// Moves a component to the player's position plus (dx, 0, dz), at the same height as the
    /// player.
    /// </summary>
    static void Put(Component c, float dx, float dz) => c.transform.position = Pos + new Vector3(dx, 0, dz);
    /// <summary>
    /// Takes the first spawned pickup of type T under PropManager. First throws if none is active.
    /// </summary>
    static T Prop<T>() => Gm.PropManager.GetComponentsInChildren<T>().First();

    /// <summary>Puts the AI car just ahead of the player, overlapping it, and runs the commands.</summary>
    static string Hit(GameRun game, ModelCar ai, string commands)
    {
        // Three units ahead on the player's line overlaps the two cars.
        Put(ai, 0, 3);
        return game.Run(commands);
    }

    /// <summary>Steers off to the left, clear of the traffic and pickups, and straightens.</summary>
    const string Aside = "hold LeftArrow\nwait 1.5\nlet LeftArrow\nwait 1\n";

    [Fact]
    public void RaceStartsAfterLoadingAndIntro_WithTimerGoldByTimeAndDistance()
    {
        using var game = new GameRun();
        string loading = game.Run("click Canvas/UI_Lobby/Root/StartBtn\nclick Canvas/UI_SelectCar/Root/SelectBtn\n"
            + "click Canvas/UI_SelectMap/Root/SelectMap/DayBtn\nshow");
        Assert.Contains("[UI_Loading]", loading);
        // The loading panel closes after 0.5 s. The intro then starts with three full hearts, a
        // kinematic car and the camera raised above 8.
        string intro = game.Run("wait 0.5\nshow");
        Assert.DoesNotContain("[UI_Loading]", intro);
        Assert.Contains("[UI_Game]", intro);
        Assert.Equal(3, Regex.Matches(intro, "sprite hp_full").Count);
        Assert.True(Player.Rigidbody.isKinematic);
        Assert.True(Gm.camera.transform.position.y > 8);

        // At 2.6 s the intro is over, physics takes the car and the race gold starts at 0.
        game.Run("wait 2.1");
        Assert.False(Player.Rigidbody.isKinematic);
        Assert.Equal("0", Session.Lookup(Ui + "Gold/Text").GetComponent<Text>().text);
        string running = game.Run("wait 3.2\nshow");
        // After 3.2 s of driving the race gold is 3, earned from time alone.
        Assert.Contains("Root/Gold/Text: \"3\"", running);
        // The timer runs 75 s and starts when loading ends at 0.5 s, so elapsed time is 2.1 + 3.2
        // = 5.3 s and the fill is (75 − 5.3)/75 ≈ 0.929.
        Assert.Equal((75 - 5.3f) / 75, Fill(Ui + "BackTime/Bar"), 2);
        // The distance slider is z/1100, and the camera follows at height 8, 5 units behind.
        Assert.Equal(Pos.z / 1100, Session.Lookup(Ui + "Distance/Slider").GetComponent<Slider>().value, 3);
        Assert.Equal(new Vector3(0, 8, Pos.z - 5), Gm.camera.transform.position);
    }

    [Fact]
    public void PowerRaisesSpeedToUpgradedMaxAndDrainsFuel_BrakeSlows_SteeringStraightens()
    {
        // Taxi base 80 plus 2 speed levels × 5 gives a max of 90.
        using var game = Race(save: "string TaxiAttributeLv=Speed:2,Power:0,HP:0\n");
        AudioSource travel = Gm.SoundManager.clips[6];
        game.Run(Aside + "press " + Ui + "ForwardBtn\nwait 4");
        // Four seconds of power reach 90 and burn 4 of 20 fuel, so the bar reads 16/20.
        Assert.Equal(90, Player.Drivetrain.speed, 0);
        Assert.Equal(16f / 20, Fill(Ui + "Oil/Bar"), 2);
        // Only one travel line is printed, the one from race start, so pressing power changes the
        // source's pitch (1.5 when powered) without printing again.
        Assert.Single(Regex.Matches(game.Output, "sound: travel"));
        Assert.True(travel.isPlaying);
        Assert.Equal(1.5f, travel.pitch);

        game.Run("release " + Ui + "ForwardBtn\nwait 3");
        // With power off the car settles to 40 in 3 s, and no fuel is used.
        Assert.Equal(40, Player.Drivetrain.speed, 0);
        Assert.Equal(16f / 20, Fill(Ui + "Oil/Bar"), 2);
        Assert.Equal(1f, travel.pitch);

        game.Run("press " + Ui + "BackBtn\nwait 1\nrelease " + Ui + "BackBtn");
        // One second of braking leaves the speed somewhere between 1 and 30.
        Assert.InRange(Player.Drivetrain.speed, 1, 30);

        float x = Pos.x;
        game.Run("wait 2\npress " + Ui + "LeftBtn\nwait 0.5");
        // Turning left gives negative yaw and moves x left. The right arrow turns past straight to
        // positive yaw, and with no input the heading returns to 0 within 2 s.
        Assert.InRange(Mathf.DeltaAngle(0, Player.transform.eulerAngles.y), -30, -5);
        Assert.True(Pos.x < x - 0.5f);
        game.Run("release " + Ui + "LeftBtn\nhold RightArrow\nwait 1");
        Assert.InRange(Mathf.DeltaAngle(0, Player.transform.eulerAngles.y), 5, 30.5f);
        game.Run("let RightArrow\nwait 2");
        Assert.Equal(0, Mathf.DeltaAngle(0, Player.transform.eulerAngles.y), 0);
    }

    [Fact]
    public void PowerEndsWhenTheFuelRunsOut()
    {
        using var game = Race();
        game.Run(Aside + "hold UpArrow\nwait 18");
        // The up arrow acts like the power button. At 18 s the Taxi holds 80 with fuel left, and
        // by 23 s the 20 s of fuel has run out and the speed falls back to 40.
        Assert.Equal(80, Player.Drivetrain.speed, 0);
        game.Run("wait 5");
        Assert.True(Gm.PropManager.energyTime < 0);
        Assert.Equal(40, Player.Drivetrain.speed, 0);
    }

    [Fact]
    public void CoinAddsItsGoldWithPopupAndSound()
    {
        using var game = Race();
        Coins coin = Prop<Coins>();
        // A name of the form Coin<n>(Clone) gives the coin's value n.
        int value = int.Parse(coin.name.Replace("Coin", "").Replace("(Clone)", ""));
        int before = Gm.GameGold;
        Put(coin, 0, 3);
        string said = game.Run("wait 0.1\nshow");
        Assert.Contains("sound: earnedCoin", said);
        // One extra gold is allowed because time-based gold may tick during the 0.1 s.
        Assert.InRange(Gm.GameGold - before, value, value + 1);
        Assert.Contains("Root/CarText: \"+" + value + "\"", said);
        // A collected coin is deactivated, not destroyed, so the same object can be checked.
        Assert.False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void FuelAddsSevenSecondsUpToTwenty()
    {
        using var game = Race();
        Put(Prop<Energy>(), 0, 3);
        Assert.Contains("sound: energyBuzz", game.Run("wait 0.1"));
        // Fuel starts full at 20, and a pickup does not raise it past that cap.
        Assert.Equal(20, Gm.PropManager.energyTime);

        game.Run(Aside + "hold UpArrow\nwait 8\nlet UpArrow");
        float before = Gm.PropManager.energyTime;
        Put(Prop<Energy>(), 0, 3);
        Assert.Contains("sound: energyBuzz", game.Run("wait 0.1"));
        // Eight seconds of power leave about 12, so the pickup's 7 gives about 19, below the cap.
        // The bar then reads energy/20, about 0.95.
        Assert.Equal(before + 7, Gm.PropManager.energyTime, 3);
        Assert.Equal((before + 7) / 20, Fill(Ui + "Oil/Bar"), 3);
    }

    [Fact]
    public void OilSkidsTheCarForTwoSecondsWithBrakeSound()
    {
        using var game = Race();
        Put(Prop<Oil>(), 0, 3);
        Assert.Contains("sound: brake", game.Run("wait 1"));
        // The skid throws the car more than 0.5 sideways within the first second, and 3.6 s after
        // the touch it is back within 0.02 of x=0.
        Assert.True(Math.Abs(Pos.x) > 0.5f);
        game.Run("wait 2.6");
        Assert.True(Math.Abs(Pos.x) < 0.02f);
    }

    [Fact]
    public void AiCarHitCostsOneHp_HpZeroEndsTheRaceLost()
    {
        using var game = Race();
        ModelCar ai = Gm.CarManager.AICar[0];
        string said = Hit(game, ai, "wait 0.1\nshow");
        Assert.Contains("sound: carCrash", said);
        // A hit costs one heart and throws the AI car up and forward, both velocity components
        // above 5.
        Assert.Equal(1, EmptyHp(said));
        Assert.True(ai.Rigidbody.velocity.y > 5 && ai.Rigidbody.velocity.z > 5);

        // The 0.5 s wait clears the time after a hit in which further hits are not counted, so the
        // second AI car takes another heart.
        game.Run("wait 0.5");
        Hit(game, Gm.CarManager.AICar[1], "wait 0.6");
        Assert.Equal(2, EmptyHp(game.Run("show")));
        // The third hit leaves 0 HP. The game panel closes at once and the player is no longer
        // alive.
        Assert.DoesNotContain("[UI_Game]", Hit(game, ai, "wait 0.1\nshow"));
        Assert.False(Player.Alive);
        string end = game.Run("wait 2\nshow");
        // The lose result appears within 2 s, without the reward image.
        Assert.Contains("Root/BG/Title: \"结束!\"", end);
        Assert.DoesNotContain("Root/BG/Reward", end);
    }

    [Fact]
    public void HitsWithinHalfASecondCostOneHp()
    {
        using var game = Race();
        // Two hits 0.2 s apart each print a crash, but only one heart is lost. A hit 0.5 s later
        // costs the next one.
        string said = Hit(game, Gm.CarManager.AICar[0], "wait 0.2") + Hit(game, Gm.CarManager.AICar[1], "wait 0.1\nshow");
        Assert.Equal(2, Regex.Matches(said, "sound: carCrash").Count);
        Assert.Equal(1, EmptyHp(said));
        game.Run("wait 0.5");
        Assert.Equal(2, EmptyHp(Hit(game, Gm.CarManager.AICar[0], "wait 0.1\nshow")));
    }

    [Fact]
    public void NearMissPassingAnAiCarAdds100()
    {
        using var game = Race();
        // One second of power builds speed before the AI car is placed 2.6 to the side and 1
        // ahead.
        game.Run("press " + Ui + "ForwardBtn\nwait 1");
        int before = Gm.GameGold;
        Put(Gm.CarManager.AICar[0], 2.6f, 1);
        string said = game.Run("wait 1\nshow");
        Assert.Contains("sound: nearMiss", said);
        // Passing it within the next second gives +100. The extra 1 covers time gold, and the
        // popup shows the bonus text.
        Assert.InRange(Gm.GameGold - before, 100, 101);
        Assert.Contains("Root/CarText: \"超车+100\"", said);
    }

    [Fact]
    public void AiCarPullingAwayFromTheSideGivesNoBonus()
    {
        using var game = Race();
        // Braking lets the AI car placed beside the player pull more than 4.5 ahead.
        game.Run("hold DownArrow\nwait 1");
        int before = Gm.GameGold;
        ModelCar ai = Gm.CarManager.AICar[0];
        Put(ai, 2.6f, 1);
        string said = game.Run("wait 2");
        Assert.True(ai.transform.position.z > Pos.z + 4.5f);
        Assert.DoesNotContain("nearMiss", said);
        // Without a pass, the gold grows only by time: 0 to 2 over 2 s.
        Assert.InRange(Gm.GameGold - before, 0, 2);
    }

    [Fact]
    public void FinishLineWinsWithRewardTimesOneAndAHalfOnDay()
    {
        using var game = Race();
        // Collecting a coin first makes the race gold non-zero, so the multiplied reward is
        // checked against a real amount.
        Put(Prop<Coins>(), 0, 3);
        game.Run("wait 0.1");
        // Placed at z 1076, the car crosses the finish within 0.2 s. The race ends won and the
        // game panel closes.
        Player.transform.position = new Vector3(0, 0.3f, 1076);
        string over = game.Run("wait 0.2\nshow");
        Assert.True(Gm.IsOver && Gm.IsWin());
        Assert.DoesNotContain("[UI_Game]", over);
        int gold = Gm.GameGold;
        // The result panel is still hidden at 1.8 s after the finish and shown by 2.3 s.
        Assert.DoesNotContain("[UI_GameOver]", game.Run("wait 1.6\nshow"));
        string end = game.Run("wait 0.5\nshow");
        Assert.Contains("Root/BG/Title: \"胜利!\"", end);
        Assert.Contains("Root/BG/Reward: image", end);
        // The day reward is the race gold × 1.5, truncated by the int cast. For example, 7 gold
        // gives (int)10.5 = 10.
        Assert.Contains("Root/BG/Gold/Text: \"" + (int)(gold * 1.5f) + "\"", end);
    }

    [Fact]
    public void NightRaceHasNoLight_CloserTraffic_AndDoublesTheReward()
    {
        using var game = Race("Night");
        Assert.False(Gm.light.activeSelf);
        // At night there are 1 to 4 AI cars, each 14 to 61 ahead, and the reward is gold × 2 with
        // no rounding.
        Assert.InRange(Gm.CarManager.AICar.Count, 1, 4);
        Assert.All(Gm.CarManager.AICar, ai => Assert.InRange(ai.transform.position.z - Pos.z, 14, 61));
        game.Run("wait 2");
        Player.transform.position = new Vector3(0, 0.3f, 1076);
        game.Run("wait 0.2");
        int gold = Gm.GameGold;
        string end = game.Run("wait 2\nshow");
        Assert.Contains("Root/BG/Title: \"胜利!\"", end);
        Assert.Contains("Root/BG/Gold/Text: \"" + gold * 2 + "\"", end);
    }

    [Fact]
    public void RoadPropsAndDayTrafficAreMadeAheadAndDroppedBehind()
    {
        using var game = Race();
        Transform roads = Session.Lookup("GameManagers/SceneManager").transform;
        // The road segments are the active children of SceneManager whose names start with "Road",
        // sorted by z.
        float[] RoadZ() => Enumerable.Range(0, roads.childCount).Select(roads.GetChild)
            .Where(t => t.gameObject.activeSelf && t.name.StartsWith("Road")).Select(t => t.position.z).OrderBy(z => z).ToArray();
        // Checks that every pickup type and 1 to 3 AI cars lie in their spawn windows ahead of z
        // from.
        void Ahead(float from)
        {
            Assert.All(Gm.PropManager.GetComponentsInChildren<Coins>(), c => Assert.InRange(c.transform.position.z - from, 35, 80));
            Assert.InRange(Prop<Energy>().transform.position.z - from, 60, 150);
            Assert.InRange(Prop<Oil>().transform.position.z - from, 100, 250);
            Assert.InRange(Gm.CarManager.AICar.Count, 1, 3);
            Assert.All(Gm.CarManager.AICar, ai => Assert.InRange(ai.transform.position.z - from, 35, 88));
        }
        // Three 60-unit segments are kept, one behind, one under and one ahead of the car.
        Assert.Equal(new float[] { -60, 0, 60 }, RoadZ());
        Ahead(0);

        // A jump to z 300 makes the roads re-centre on 240/300/360 within 0.3 s and respawns the
        // pickups and traffic ahead of 300.
        Player.transform.position = new Vector3(0, 0.3f, 300);
        game.Run("wait 0.3");
        Assert.Equal(new float[] { 240, 300, 360 }, RoadZ());
        Ahead(300);
    }

    [Fact]
    public void TimeUpCountsDownTheLastFiveSecondsAndEndsLost()
    {
        using var game = Race();
        // Holding the brake keeps the car from reaching the finish. The timer started at 0.5 s, so
        // 2.6 + 67.6 gives 69.7 s elapsed with 5.3 s left, and no reminder shows yet.
        Assert.DoesNotContain("RemindTime", game.Run("hold DownArrow\nwait 67.6\nshow"));
        // 1.4 s later, 3.9 s remain and the reminder reads "4". By 75.2 s elapsed the reminder is
        // gone.
        Assert.Contains("Root/RemindTime: \"4\"", game.Run("wait 1.4\nshow"));
        Assert.DoesNotContain("RemindTime", game.Run("wait 4.1\nshow"));
        // The lose result shows between 1 s and 1.5 s after time runs out.
        Assert.DoesNotContain("[UI_GameOver]", game.Run("wait 1\nshow"));
        string end = game.Run("wait 0.5\nshow");
        Assert.Contains("Root/BG/Title: \"结束!\"", end);
        Assert.DoesNotContain("Root/BG/Reward", end);
    }

    [Fact]
    public void ResultAddsTheRaceGoldToTheSavedGold()
    {
        using var game = Race(save: "int Gold=1000\n");
        Put(Prop<Coins>(), 0, 3);
        game.Run("wait 0.1");
        Player.transform.position = new Vector3(0, 0.3f, 1076);
        string end = game.Run("wait 3\nshow");
        // Reads the awarded amount back from the result text rather than recomputing the day
        // multiplier.
        int gold = int.Parse(Regex.Match(end, "Root/BG/Gold/Text: \"(\\d+)\"").Groups[1].Value);
        Assert.True(gold > 0);
        string lobby = game.Run("click " + Result + "Grid/GoLobbyBtn\nshow");
        Assert.StartsWith("[UI_Lobby]", lobby);
        // GoLobbyBtn adds that amount to the 1000 already saved, both on screen and in the save
        // file.
        Assert.Contains("Root/Gold/Text: \"" + (1000 + gold) + "\"", lobby);
        Assert.Contains("int Gold=" + (1000 + gold), game.SaveFile());
    }

    [Fact]
    public void ResultRestartStartsAFreshRace()
    {
        using var game = Race();
        // The previous race is left dirty (a lost heart, gold, fuel burned, a finish) so the
        // restart has state to reset.
        game.Run("press " + Ui + "ForwardBtn\nwait 1\nrelease " + Ui + "ForwardBtn");
        Hit(game, Gm.CarManager.AICar[0], "wait 0.1");
        Player.transform.position = new Vector3(0, 0.3f, 1076);
        game.Run("wait 2.5");
        string fresh = game.Run("click " + Result + "Grid/ReStartBtn\nwait 2.6\nshow");
        Assert.DoesNotContain("[UI_GameOver]", fresh);
        // The new race starts with no empty hearts, 0 gold and a full fuel bar. The timer shows 75
        // − 2.1 = 72.9 s, counted from the end of loading, and the car is near z 0 and no longer
        // kinematic after the intro.
        Assert.Equal(0, EmptyHp(fresh));
        Assert.Contains("Root/Gold/Text: \"0\"", fresh);
        Assert.Equal(1, Fill(Ui + "Oil/Bar"), 2);
        Assert.Equal(72.9f / 75, Fill(Ui + "BackTime/Bar"), 2);
        Assert.InRange(Pos.z, 0, 1.5f);
        Assert.False(Player.Rigidbody.isKinematic);
    }

    [Fact]
    public void InRaceSettingsPauseContinueSwapControlsRestartAndGoToLobby()
    {
        using var game = Race();
        // The settings button during a race pauses it and shows the GameNode buttons.
        string paused = game.Run("click " + Ui + "SettingBtn\nshow");
        Assert.Contains("Root/BG/GameNode/ContinueBtn: button", paused);
        float z = Pos.z;
        string tilt = game.Run("wait 1\nclick Canvas/UI_Setting/Root/BG/TiltBtn/TiltBtn\nshow");
        // While paused the car does not move, and switching to tilt swaps LeftBtn for TiltBackBtn
        // (the keypad switches it back).
        Assert.Equal(z, Pos.z);
        Assert.Contains("Root/TiltBackBtn: button", tilt);
        Assert.DoesNotContain("Root/LeftBtn: button", tilt);
        string keypad = game.Run("click Canvas/UI_Setting/Root/BG/KeypadBtn/KeypadBtn\nshow");
        Assert.Contains("Root/LeftBtn: button", keypad);
        Assert.DoesNotContain("Root/TiltBackBtn: button", keypad);

        game.Run("click Canvas/UI_Setting/Root/BG/GameNode/ContinueBtn\nwait 0.5");
        // ContinueBtn resumes the race, so the car covers more than 4 units in 0.5 s.
        Assert.True(Pos.z > z + 4);
        // Two clicks on the settings button open and close the panel, and the race keeps moving.
        string toggled = game.Run("click " + Ui + "SettingBtn\nclick " + Ui + "SettingBtn\nwait 0.5\nshow");
        Assert.DoesNotContain("[UI_Setting]", toggled);
        Assert.True(Pos.z > z + 9);

        string again = game.Run("click " + Ui + "SettingBtn\nclick Canvas/UI_Setting/Root/BG/GameNode/ReStartBtn\nshow");
        // ReStartBtn goes through loading again, and after 2.6 s the car is back near the start.
        Assert.Contains("[UI_Loading]", again);
        game.Run("wait 2.6");
        Assert.InRange(Pos.z, 0, 1.5f);
        // GoLobbyBtn leaves the race for the lobby.
        string lobby = game.Run("click " + Ui + "SettingBtn\nclick Canvas/UI_Setting/Root/BG/GameNode/GoLobbyBtn\nshow");
        Assert.StartsWith("[UI_Lobby]", lobby);
        Assert.DoesNotContain("[UI_Game]", lobby);
    }

    [Fact]
    public void RecoverySetsTheCarUprightAtTheCentreThenWaitsThreeSeconds()
    {
        using var game = Race();
        game.Run("hold LeftArrow\nwait 0.5\nlet LeftArrow");
        float z = Pos.z;
        // Recovery puts the car at x 0 and y 3, keeps its z, straightens it, nearly stops it and
        // fills the cooldown image.
        game.Run("click " + Ui + "RecoveryBtn");
        Assert.Equal(0, Pos.x, 3);
        Assert.Equal(3, Pos.y, 3);
        Assert.Equal(z, Pos.z, 1);
        Assert.Equal(0, Mathf.DeltaAngle(0, Player.transform.eulerAngles.y), 1);
        Assert.True(Player.Drivetrain.speed < 1);
        Assert.Equal(1, Fill(Ui + "RecoveryBtn/Image"), 1);

        game.Run("hold LeftArrow\nwait 1\nclick " + Ui + "RecoveryBtn");
        // After 1 s of the 3 s cooldown, recovery is ignored and the fill is about 2/3.
        Assert.True(Pos.x < -0.1f);
        Assert.InRange(Fill(Ui + "RecoveryBtn/Image"), 0.6f, 0.67f);
        game.Run("let LeftArrow\nwait 2.1\nclick " + Ui + "RecoveryBtn");
        // At 3.1 s the cooldown is over and recovery works again.
        Assert.Equal(0, Pos.x, 3);
    }

    [Fact]
    public void BoundsCentreCoversRenderersButNotTrailsOrParticles()
    {
        using var game = new GameRun();
        var model = new GameObject("Model");
        // The model sits at x 10, so children's local offsets add to that.
        model.transform.position = new Vector3(10, 0, 0);
        void Part<T>(string name, Vector3 at) where T : Renderer, new()
        {
            var part = new GameObject(name);
            part.transform.SetParent(model.transform, false);
            part.transform.localPosition = at;
            part.AddComponent<T>();
        }
        Part<MeshRenderer>("Body", new Vector3(0, 1, 2));
        Part<MeshRenderer>("Wheel", new Vector3(-2, 0, -2));
        Part<TrailRenderer>("Trail", new Vector3(0, 0, -50));
        Part<ParticleRenderer>("Smoke", new Vector3(40, 0, 0));
        Part<ParticleSystemRenderer>("Sparks", new Vector3(0, 40, 0));
        // Only the two mesh renderers count. Body at world (10,1,2) and Wheel at (8,0,−2) span a
        // box whose centre is (9,0.5,0); the trail and both particle renderers, far off, would
        // move it.
        Assert.Equal(new Vector3(9, 0.5f, 0), RCC_GetBounds.GetBoundsCenter(model.transform));
    }
}
