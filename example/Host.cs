// Host program: plays Unity's part for the scripts. It builds the scenes from code, runs the frame
// loop and passes the player's commands, one a line on standard input, to the scripts.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Host
{
    /// <summary>
    /// Prints one state line per input line until input ends or a script quits.
    /// </summary>
    static void Main()
    {
        Start();
        // The quit flag is checked before each read, so a quit stops the loop without waiting for
        // another line.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    /// <summary>Starts the game anew, as a fresh run of the program would.</summary>
    internal static void Start()
    {
        // Objects marked kept survive scene loads, so only this clear removes them. The static
        // preference and ad stores are emptied as well, so one run cannot leak into the next.
        GameObject.all.Clear();
        PlayerPrefs.saved.Clear();
        MoPubAndroid.loaded.Clear();
        Time.timeScale = 1;
        Time.time = 0;
        Engine.quit = false;
        // Order matters: Application.LoadLevel and loadedLevel map indices to these names, so
        // index 3 is Race.
        Engine.scenes = new[] { "Splash", "sample", "MainMenu", "Race" };
        Engine.build = Build;
        // LoadScene only records the name. The zero-second frame below builds Splash at its end,
        // and the Splash scripts first wake in the next frame.
        SceneManager.LoadScene("Splash");
        Engine.Frame(0);
    }

    /// <summary>Carries out one command and returns the line that tells the game's state.</summary>
    internal static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Frames are 0.02 seconds each, before timeScale: wait 4.9 runs 245 frames and
                // wait 0 runs none. Scene loads inside these frames are built, but the loop does
                // not stop for them.
                for (var frame = Math.Round(double.Parse(words[1]) / 0.02); frame > 0; frame--) Engine.Frame(0.02f);
                return Line();
            // Calls the named method on every active object's scripts, with the third word as its
            // one argument, or null when there is none; for example click MenuBtn play.
            case "click": Send(words[1], words.ElementAtOrDefault(2)); break;
            // The race reads car when its scene is built, so this must come before load.
            case "pref": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); break;
            case "load": SceneManager.LoadScene(words[1]); break;
            // The named object may be inactive; its collider is handed to every active object's
            // OnTriggerEnter.
            case "enter": Send("OnTriggerEnter", Find(words[1]).GetComponent<Collider>()); break;
            case "exit": Send("OnTriggerExit", Find(words[1]).GetComponent<Collider>()); break;
            // Only raises the static flag; the race script sees it in the frames that follow.
            case "finish": Multiplayer.ismulticomplete = true; break;
            case "fail": Multiplayer.ismultifail = true; break;
            // Unknown or empty commands run no frame and just report.
            default: return Line();
        }
        // Runs frames until one ends without loading a scene. After load Race, the first frame
        // builds the scene and the second gives its scripts Awake, Start and Update. Each frame
        // adds 0.02 seconds times timeScale, so every command moves game time.
        while (Engine.Frame(0.02f)) { }
        return Line();
    }

    /// <summary>
    /// Searches inactive objects too and returns the first match; it throws if no object has the
    /// name.
    /// </summary>
    internal static GameObject Find(string name) => GameObject.all.First(g => g.name == name);

    static void Send(string method, object value)
    {
        // Copies the list first, because a handler that makes an object adds to GameObject.all,
        // which would break the enumeration.
        foreach (var active in GameObject.all.Where(g => g.activeSelf).ToList()) active.SendMessage(method, value);
    }

    /// <summary>
    /// Scene, time scale, each active object's name with its text in quotes and (off) for a
    /// disabled Text, then the saved preferences; right after Start it reads Splash x1: Loader Ads
    /// | .
    /// </summary>
    static string Line() => $"{Engine.scene} x{Time.timeScale}: "
        + string.Join(" ", GameObject.all.Where(g => g.activeSelf).Select(g =>
            g.GetComponent<Text>() is Text t ? $"{g.name}\"{t.text}\"{(t.enabled ? "" : "(off)")}" : g.name))
        + " | " + string.Join(" ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value));

    /// <summary>
    /// Only active objects get Awake, Start or Update from the engine, so an object made inactive
    /// here waits until something shows it.
    /// </summary>
    static GameObject New(string name, bool active = true)
    {
        var made = new GameObject(name);
        made.SetActive(active);
        return made;
    }

    /// <summary>Sets a private field that the scene file would fill in.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);

    /// <summary>
    /// Engine.Frame calls this after clearing the old scene; any name but Splash or Race, such as
    /// sample or MainMenu, gets the menu.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Splash")
        {
            New("Loader").AddComponent<Loader>();
            New("Ads").AddComponent<SolbeRelAds>();
        }
        else if (scene == "Race") BuildRace();
        else
        {
            var menu = New("MenuManager").AddComponent<MenuManger>();
            // Fills the private fields the menu script uses for its panels; QuitPanel and
            // CarSelection start hidden.
            Set(menu, "menu", New("Menu"));
            Set(menu, "setingpanel", New("Settings"));
            Set(menu, "quitpnael", New("QuitPanel", false));
            Set(menu, "Carselecton", New("CarSelection", false));
            menu.seting = new RCC_Settings();
            var showroom = New("ShowroomCamera").AddComponent<RotateCam>();
            showroom.target = New("ShowroomCar").transform;
            // Five units behind the car and 1.5 up; the orbit test mirrors this point through the
            // car.
            showroom.transform.position = new Vector3(0, 1.5f, -5);
        }
    }

    static void BuildRace()
    {
        // All cars and points start inactive; the tests expect the race to show the ones at the
        // saved car and multilevel indices.
        var race = New("Race").AddComponent<Multiplayer>();
        race.Player = Cars("Car", "Player");
        race.Ai = Cars("Opponent", "Untagged");
        race.levels = Points("Track", 0);
        race.waypoints = Points("Waypoints", 0);
        race.start = Points("Start", 10);
        race.AiStart = Points("OpponentStart", 20);
        race.ComCamPos = Points("CompletionCamera", 30);
        race.completepanel = New("CompletePanel", false);
        race.failpanel = New("FailPanel", false);
        race.pausepanel = New("PausePanel", false);
        race.Hud = New("Hud");
        race.CounterText = New("Counter").AddComponent<Text>();
        race.sparks = New("Sparks").AddComponent<ParticleSystem>();
        race._maincamera = New("MainCamera");
        race._maincamera.tag = "MainCamera";
        // Reads the car preference at build time, so a value outside 0 to 2 throws here.
        race._maincamera.AddComponent<RCC_Camera>().playerCar = race.Player[PlayerPrefs.GetInt("car")].GetComponent<RCC_CarControllerV3>();

        var zone = New("SlowZone").AddComponent<aeromove>();
        var animation = New("SlowZoneAnimation");
        animation.AddComponent<Animator>();
        Set(zone, "anim", animation);
        zone.camera = New("ZoneCamera");

        // Nine buttons, Button0 to Button8, each with an Image whose colour the tests watch.
        New("Buttons").AddComponent<buttons_tranparency>().buttons = Enumerable.Range(0, 9).Select(i =>
        {
            var button = New("Button" + i);
            button.AddComponent<Image>();
            return button;
        }).ToArray();
    }

    /// <summary>
    /// Three inactive cars, such as Car0 to Car2, each with a collider, rigidbody and controller;
    /// the tag is what sets Player cars apart from the Untagged opponents.
    /// </summary>
    static GameObject[] Cars(string name, string tag) => Enumerable.Range(0, 3).Select(i =>
    {
        var car = New(name + i, false);
        car.tag = tag;
        car.AddComponent<Collider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        return car;
    }).ToArray();

    /// <summary>One object a track, each at its own place and heading.</summary>
    static GameObject[] Points(string name, float x) => Enumerable.Range(0, 2).Select(i =>
    {
        var point = New(name + i, false);
        // x tells the kinds apart and i the track: Start1 sits at (10, 0, 100).
        point.transform.position = new Vector3(x, 0, 100 * i);
        // Turning about its own position changes only the heading: Start1 faces 10 + 90 = 100
        // degrees about y.
        point.transform.RotateAround(point.transform.position, Vector3.up, x + 90 * i);
        return point;
    }).ToArray();
}
