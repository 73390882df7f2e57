/*
 * Drives the game end to end through Host.Run, with the same commands the console takes, and
 * checks objects, preferences, time scale and console output. Each test restarts with Host.Start
 * or Race. Static flags on Multiplayer and GameController survive restarts, so tests set them
 * themselves. Output redirects the console for the rest of the process. Waits count game seconds
 * in 0.02-second frames, and every other command also runs frames until no scene load is pending.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.RigidbodyConstraints;
using N = System.Numerics;

// The engine stand-in keeps static state, so all tests stay in this one class and run one at a time.
public class JobTests
{
    /// <summary>
    /// Runs the commands in order and keeps only the last state line.
    /// </summary>
    static string Run(params string[] commands)
    {
        var line = "";
        foreach (var command in commands) line = Host.Run(command);
        return line;
    }

    /// <summary>
    /// Find also sees inactive objects, so this works for hidden panels.
    /// </summary>
    static bool On(string name) => Host.Find(name).activeSelf;

    static float Handbrake(string car) => Host.Find(car).GetComponent<RCC_CarControllerV3>().handbrakeInput;

    static RigidbodyConstraints Held(string car) => Host.Find(car).GetComponent<Rigidbody>().constraints;

    /// <summary>
    /// Preferences go in before the load, because the Race scene reads car while it is built.
    /// </summary>
    static void Race(int car, int track)
    {
        Host.Start();
        Run($"pref car {car}", $"pref multilevel {track}", "load Race");
    }

    static StringWriter Output()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void SplashLoadsSampleAfterFiveSeconds()
    {
        Host.Start();
        // wait 4.9 is 245 frames, so Splash stays; 0.2 more brings game time past five seconds.
        Assert.StartsWith("Splash ", Run("wait 4.9"));
        Assert.StartsWith("sample ", Run("wait 0.2"));
    }

    [Fact]
    public void MenuButtonsOpenAndClosePanels()
    {
        // Cleared because other tests may leave these static flags set.
        GameController.haveSinglePlayerLevel = Multiplayer.HaveMultiplayerLevel = false;
        Host.Start();
        Run("load sample");
        Assert.True(On("Menu"));
        Assert.False(On("Settings"));
        // wait 0 reports without running frames; an unknown menu button must leave that report
        // unchanged.
        Assert.Equal(Run("wait 0"), Run("click MenuBtn nothing"));
        foreach (var (button, panel, shown) in new[] { ("Seting", "Settings", true), ("closeset", "Settings", false),
            ("Seting", "Settings", true), ("Back", "Settings", false), ("quit", "QuitPanel", true), ("no", "QuitPanel", false),
            ("play", "CarSelection", true) })
        {
            Run("click MenuBtn " + button);
            // Each button must show or hide its panel, with Menu always the opposite.
            Assert.Equal((shown, !shown), (On(panel), On("Menu")));
        }
        var output = Output();
        // more and rate print OpenURL lines through the stub, and yes raises the quit flag.
        Run("click MenuBtn more", "click MenuBtn rate", "click MenuBtn yes");
        Assert.Equal("OpenURL https://play.google.com/store/apps/dev?id=0000000000000000000\nOpenURL \n", output.ToString());
        Assert.True(Engine.quit);

        // The flag is only needed during the load's frames, so it is cleared right after to spare
        // later tests.
        GameController.haveSinglePlayerLevel = true;
        Run("load sample");
        GameController.haveSinglePlayerLevel = false;
        Assert.False(On("Menu"));
    }

    [Fact]
    public void ControlModesSaveConAndSetSteeringFlags()
    {
        Host.Start();
        Run("load sample");
        var settings = Host.Find("MenuManager").GetComponent<MenuManger>().seting;
        // Each mode's saved con value and the two steering flags it should leave.
        foreach (var (mode, con, wheel, tilt) in new[] { ("Stering", 1, true, false), ("Accel", 2, false, true), ("Ui", 0, false, false) })
        {
            Run("click MenuBtn " + mode);
            Assert.Equal((con, wheel, tilt), (PlayerPrefs.GetInt("con"), settings.useSteeringWheelForSteering, settings.useAccelerometerForSteering));
        }
    }

    [Fact]
    public void RacePlacesTheSavedCarAndCountsDown()
    {
        // Cleared first so the assertion shows that the race itself turns multiplayer on.
        Multiplayer.multiplayer = false;
        Race(2, 1);
        Assert.True(Multiplayer.multiplayer && On("Car2") && On("Track1") && On("Waypoints1"));
        Assert.False(On("Hud") || On("Opponent2") || On("Track0"));
        // The saved car stands on the saved track's start point, and the matching opponent on its
        // own start.
        Assert.Equal(Host.Find("Start1").transform.position, Host.Find("Car2").transform.position);
        Assert.Equal(Host.Find("OpponentStart1").transform.position, Host.Find("Opponent2").transform.position);
        var counter = Host.Find("Counter").GetComponent<Text>();
        // The count changes each game second: 3, 2, 1, Go. After four seconds Go still shows and
        // the Hud stays hidden; 0.2 seconds later both change.
        foreach (var shown in new[] { "3", "2", "1", "Go" })
        {
            Assert.Equal(shown, counter.text);
            Run("wait 1");
        }
        Assert.True(counter.enabled);
        Assert.False(On("Hud"));
        Run("wait 0.2");
        Assert.False(counter.enabled);
        Assert.True(On("Hud") && On("Opponent2"));
    }

    [Fact]
    public void FinishAndFailActOnceAndKeepTheHudHidden()
    {
        Race(1, 1);
        // 4.5 seconds clears the countdown before the finish flag is raised.
        Run("wait 4.5", "finish");
        var camera = Host.Find("MainCamera").transform;
        var pose = Host.Find("CompletionCamera1").transform;
        Assert.True(On("CompletePanel") && Host.Find("Sparks").GetComponent<ParticleSystem>().isPlaying);
        // Finishing track 1 saves multilevel2 as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("multilevel2"));
        Assert.Null(camera.GetComponent<RCC_Camera>().playerCar);
        // The main camera drops the player car and takes the completion pose of the same track.
        Assert.Equal((pose.position, pose.rotation), (camera.position, camera.rotation));
        Assert.Equal((0.1f, FreezePositionY | FreezePositionZ | FreezeRotationX | FreezeRotationZ), (Handbrake("Car1"), Held("Car1")));
        // Hiding the panel by hand and waiting checks that the finish is not handled again.
        Host.Find("CompletePanel").SetActive(false);
        Run("wait 3");
        Assert.False(On("CompletePanel") || On("Hud"));

        Race(1, 1);
        Run("wait 4.5", "fail", "wait 3");
        Assert.True(On("FailPanel"));
        Assert.False(On("Hud"));
        Assert.Equal(0.1f, Handbrake("Opponent1"));

        Race(1, 1);
        // Raised during the countdown, AiReached holds the opponent with a set of constraints that
        // lacks the Y freeze the player gets at the finish.
        Multiplayer.AiReached = true;
        Run("wait 0.1");
        Assert.Equal((0.1f, FreezeRotationX | FreezeRotationZ | FreezePositionZ), (Handbrake("Opponent1"), Held("Opponent1")));
    }

    [Fact]
    public void PauseRetryAndNextButtons()
    {
        Race(0, 0);
        foreach (var leave in new[] { "Resume", "Home" })
        {
            Run("click Pause", "wait 1");
            Assert.True(On("PausePanel"));
            // Paused time runs at 0.001, so a one-second wait advances the game by a millisecond
            // and the countdown stays at 3.
            Assert.Equal((0.001f, "3"), (Time.timeScale, Host.Find("Counter").GetComponent<Text>().text));
            Run("click " + leave);
            Assert.False(On("PausePanel"));
            Assert.Equal(1f, Time.timeScale);
        }
        // Retry restarts the countdown after it has moved on.
        Run("wait 2", "click Retry");
        Assert.Equal("3", Host.Find("Counter").GetComponent<Text>().text);

        Multiplayer.HaveMultiplayerLevel = false;
        // With no further level flagged, Next goes to MainMenu and saves multilevel as 1.
        Assert.StartsWith("MainMenu ", Run("click Next"));
        Assert.Equal(1, PlayerPrefs.GetInt("multilevel"));
        Assert.False(On("Menu"));
    }

    [Fact]
    public void ShowroomCameraOrbitsItsCar()
    {
        Host.Start();
        Run("load sample");
        var camera = Host.Find("ShowroomCamera").transform;
        N.Vector3 car = Host.Find("ShowroomCar").transform.position, from = camera.position;
        Run("wait 9");
        // After nine seconds the camera should be half way round: from (0, 1.5, -5) about a car at
        // the origin, across is (0, 1.5, 5).
        N.Vector3 to = camera.position, across = new(2 * car.X - from.X, from.Y, 2 * car.Z - from.Z);
        Assert.True(N.Vector3.Distance(across, to) < 0.01f);
        // Its forward axis, +Z turned by its rotation, must point at the car to three decimals.
        Assert.Equal(1, N.Vector3.Dot(N.Vector3.Transform(N.Vector3.UnitZ, camera.rotation.value), N.Vector3.Normalize(car - to)), 3);

        // Without a target the camera must not move.
        camera.GetComponent<RotateCam>().target = null;
        Run("wait 1");
        Assert.Equal(to, (N.Vector3)camera.position);
    }

    [Fact]
    public void SlowZoneSlowsTimeForThePlayerOnly()
    {
        Race(1, 1);
        var animator = Host.Find("SlowZoneAnimation").GetComponent<Animator>();
        Assert.False(animator.enabled || On("SlowZoneAnimation") || On("ZoneCamera"));
        // An opponent entering changes nothing in the report.
        Assert.Equal(Run("wait 0"), Run("enter Opponent1"));
        Run("enter Car1");
        Assert.True(animator.enabled && On("SlowZoneAnimation") && On("ZoneCamera"));
        // The player entering switches to the zone camera and slows time to 0.3.
        Assert.Equal((false, 0.3f), (On("MainCamera"), Time.timeScale));
        Run("exit Car1");
        Assert.Equal((true, 1f), (On("MainCamera"), Time.timeScale));
    }

    [Fact]
    public void HudButtonsTurnSeeThroughAfterSevenSeconds()
    {
        Race(0, 0);
        var images = Enumerable.Range(0, 9).Select(i => Host.Find("Button" + i).GetComponent<Image>()).ToArray();
        // Buttons stay opaque white through 6.9 seconds; by 7.1 their alpha drops to the asserted
        // value.
        Run("wait 6.9");
        Assert.All(images, image => Assert.Equal(new Color(1, 1, 1, 1), image.color));
        Run("wait 0.2");
        Assert.All(images, image => Assert.Equal(new Color(1, 1, 1, 0x75 / 255f), image.color));
    }

    [Fact]
    public void AdsShowOnlyWhatIsLoaded()
    {
        var output = Output();
        Host.Start();
        // wait 0.1 lets the Splash scripts start; ShowRewardedVideo before any request must print
        // no show.
        Run("wait 0.1", "load Race", "click ShowRewardedVideo");
        var ads = SolbeRelAds.instance;
        // The ad object survives the Race load, so it can still be found.
        Assert.Same(ads.gameObject, Host.Find("Ads"));
        Assert.Equal("Requesting Banner", ads.status);
        Assert.Contains("banner YOUR_BANNER_AD_UNIT_ID at BottomCenter", output.ToString());
        Assert.DoesNotContain("shows", output.ToString());

        Run("click RequestRewardedVideo", "click ShowRewardedVideo");
        Assert.Equal("Showing Rewarded", ads.status);
        Assert.True(MoPubAndroid.HasRewardedVideo("YOUR_REWARDED_AD_UNIT_ID"));
        Run("click ShowInterstitial");
        Assert.Contains("shows YOUR_REWARDED_AD_UNIT_ID", output.ToString());
        Assert.Contains("shows YOUR_INTERSTITIAL_AD_UNIT_ID", output.ToString());
        // The interstitial id is back in the loaded set after its show, which in the stub only a
        // fresh request can do.
        Assert.Contains("YOUR_INTERSTITIAL_AD_UNIT_ID", MoPubAndroid.loaded);
    }
}
