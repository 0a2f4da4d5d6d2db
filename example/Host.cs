// The start: a console host that plays Unity's part. It builds the three scenes' objects, runs frames
// of 20 ms and reads the player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Length of one frame in seconds; every wait command is cut into frames of this size.
    /// </summary>
    const float frame = 0.02f;
    /// <summary>
    /// How many entries of AdsManager.Instance.asked have already been printed, so each screen
    /// lists only the ads asked for since the previous one.
    /// </summary>
    static int adsShown;

    public static void Main()
    {
        Start();
        string line;
        // Engine.quit is checked before the next line is read, so after the game calls
        // Application.Quit no more input is taken; end of input also ends the run.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Opens the game at build index 0 with a fresh engine and ad SDK; PlayerPrefs stay for the run.
    /// </summary>
    public static void Start()
    {
        // A new ad object on each start, so no event handler attached during an earlier start
        // stays on it.
        RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        // Ads asked for before this start count as already shown.
        adsShown = AdsManager.Instance.asked.Count;
        // Array order is build order: index 0, the loading scene, is what Boot loads first, and
        // LoadScene or LoadLevel with an index picks from this list.
        Engine.Boot(new (string, Action)[] { ("loading", Loading), ("Main_Menu", MainMenu), ("gamePlay", GamePlay) });
        Print();
    }

    /// <summary>
    /// click METHOD [N], wait SECONDS, hit TAG or enter TAG; then the screen is printed.
    /// </summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless; a line of fewer than two words
        // returns without running or printing anything.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                // Each word after the method name is parsed as an int argument, so "click
                // selectLevel 3" calls selectLevel(3); a word that is not a whole number throws
                // FormatException.
                Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
                break;
            case "wait":
                // Math.Round rounds halves to even: "wait 11.9" runs 595 frames, "wait 0.03" gives
                // 1.5 and so 2 frames, and "wait 0.01" gives 0.5 and runs none.
                for (int n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / frame); n > 0; n--)
                {
                    Engine.Frame(frame);
                }
                break;
            case "hit":
                // The tagged object is made outside any scene build, so it never joins
                // Engine.objects; the message reaches only the Player object's behaviours, and
                // where there is none nothing happens.
                Bus()?.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject(words[1]) { tag = words[1] } });
                break;
            case "enter":
                Bus()?.SendMessage("OnTriggerEnter", new GameObject(words[1]) { tag = words[1] }.AddComponent<Collider>());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        // Scene loads asked for by the command happen here, before printing, so the screen shows
        // the new scene.
        Engine.Settle();
        Print();
    }

    static void Click(string method, object[] args)
    {
        // Inactive objects are searched too, in object order, and the first behaviour with a
        // public method of that name gets the call; matching is by name only, so a wrong argument
        // count makes Invoke throw.
        foreach (MonoBehaviour b in Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
        {
            MethodInfo m = b.GetType().GetMethod(method);
            if (m != null)
            {
                m.Invoke(b, args);
                return;
            }
        }
        Console.WriteLine("no button calls " + method + " here");
    }

    static void Print()
    {
        // Only active objects are named here, but the text and sprite lines below cover inactive
        // ones as well.
        Console.WriteLine("== " + Engine.scene + ": " + string.Join(", ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name)));
        foreach (GameObject o in Engine.objects)
        {
            if (o.GetComponent<Text>() != null)
            {
                Console.WriteLine("   " + o.name + ": \"" + o.GetComponent<Text>().text + "\"");
            }
            if (o.GetComponent<Image>() != null)
            {
                Console.WriteLine("   " + o.name + " sprite: " + (o.GetComponent<Image>().sprite?.name ?? "none"));
            }
        }
        Console.WriteLine("   banner: " + (AdsManager.Instance.banner ?? "none") + "; ads asked: " + string.Join(", ", AdsManager.Instance.asked.Skip(adsShown)));
        adsShown = AdsManager.Instance.asked.Count;
        Console.WriteLine("   steering wheel: " + RCC_Settings.Instance.useSteeringWheelForSteering + ", tilt: " + RCC_Settings.Instance.useAccelerometerForSteering
            + "; sound paused: " + AudioListener.pause + ", volume: " + AudioListener.volume + "; timeScale: " + Time.timeScale);
        if (Bus() != null)
        {
            Console.WriteLine("   bus at " + Bus().transform.position + ", rotation " + Bus().transform.rotation);
        }
    }

    static GameObject Bus()
    {
        // Only the gameplay scene builds a Player-tagged object; elsewhere this is null.
        return Engine.objects.FirstOrDefault(o => o.CompareTag("Player"));
    }

    /// <summary>
    /// While a scene builds, the constructor files the object into Engine.building, not
    /// Engine.objects, so SetActive(false) here only clears the flag and sends no OnDisable.
    /// </summary>
    static GameObject Make(string name, bool active = false)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        return o;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static Button MakeButton(string name)
    {
        GameObject o = Make(name);
        o.AddComponent<Image>();
        return o.AddComponent<Button>();
    }

    /// <summary>
    /// The three builders run inside Engine.Settle while Engine.building collects what they create;
    /// each fills the fields the scene's scripts read.
    /// </summary>
    static void Loading()
    {
        Make("Lod", true).AddComponent<Lod>();
    }

    static void MainMenu()
    {
        MainMenuScript menu = Make("MainMenuScript", true).AddComponent<MainMenuScript>();
        menu.MainmenuPanel = Make("MainmenuPanel");
        menu.LevelSelecctionPanel = Make("LevelSelecctionPanel");
        menu.LoadingPanel = Make("LoadingPanel");
        menu.LoadingPanel.AddComponent<thsload>();
        menu.QuitPanel = Make("QuitPanel");
        menu.ModePanel = Make("ModePanel");
        menu.locks = Enumerable.Range(0, 15).Select(n => Make("lock " + n, true)).ToArray();
        Sound sound = Make("Sound", true).AddComponent<Sound>();
        sound.soundButton = MakeButton("soundButton");
        sound.soundOn = Art("soundOn");
        sound.SoundOf = Art("SoundOf");
    }

    static void GamePlay()
    {
        PlayUI ui = Make("PlayUI", true).AddComponent<PlayUI>();
        ui.levels = Enumerable.Range(0, 15).Select(n => Make("level " + n)).ToArray();
        ui.levelPausePannel = Make("levelPausePannel");
        ui.levelFailPannel = Make("levelFailPannel");
        ui.levelCompletePannel = Make("levelCompletePannel");
        new[] { ui.levelPausePannel, ui.levelFailPannel, ui.levelCompletePannel }.ToList().ForEach(p => p.AddComponent<Panelsadd>());
        ui.videopanel = Make("videopanel");
        ui.videopanel.AddComponent<vidpnlad>();
        ui.TiltArrowSteer = MakeButton("TiltArrowSteer");
        ui.tilt = Art("tilt");
        ui.button = Art("button");
        ui.steering = Art("steering");
        ui.camera1 = Make("camera1", true);
        ui.camera2 = Make("camera2");
        ui.camera3 = Make("camera3");
        ui.Camera = MakeButton("Camera");
        ui.timeText = Make("timeText").AddComponent<Text>();

        // The Player tag is what Bus() and so the hit and enter commands look for.
        GameObject bus = Make("Player", true);
        bus.tag = "Player";
        gameplaycontrol control = bus.AddComponent<gameplaycontrol>();
        control.levelCompletePanel = ui.levelCompletePannel;
        control.levelFailPanel = ui.levelFailPannel;
        control.videopanel = ui.videopanel;
        bus.AddComponent<levelfailed>().levelfailedpanel = ui.levelFailPannel;
        bus.AddComponent<collide>();
        GameObject respawn = Make("Respawnpoint");
        respawn.transform.position = new Vector3(0, 0, 40);
        respawn.transform.rotation = new Quaternion(0, 1, 0, 0);

        RewHHND handler = Make("RewHHND", true).AddComponent<RewHHND>();
        handler.videopanel = ui.videopanel;
        // RewHHND keeps the bus and respawn point in private fields named Player and Respawnpoint,
        // so reflection sets them.
        Serialize(handler, "Player", bus.transform);
        Serialize(handler, "Respawnpoint", respawn.transform);
        RewardedVideo_Admob admob = Make("RewardedVideo_Admob", true).AddComponent<RewardedVideo_Admob>();
        admob.infoText = Make("infoText").AddComponent<Text>();
        // A non-empty ad unit id makes the ad SDK's load succeed one frame after it is asked for.
        admob.rewardedVideoID = "rewarded-video-unit";
    }

    /// <summary>
    /// Sets a private [SerializeField] field by name, as Unity's scene loader does.
    /// </summary>
    static void Serialize(object target, string field, object value)
    {
        // GetField gives null when no private instance field has that name, and SetValue then
        // throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
