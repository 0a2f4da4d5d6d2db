/*
 * Plays the game through Host.Command as the console host's player would, then checks what the
 * game's scripts changed: scene objects, AdsManager.Instance, PlayerPrefs, RCC_Settings,
 * Time.timeScale and AudioListener. Every test starts with Host.Start, either directly or through
 * the Menu and Play helpers. That rebuilds the loading scene and makes a new RewardBasedVideoAd,
 * but PlayerPrefs, AdsManager.Instance and static fields of the game's scripts carry over from
 * test to test. So helpers and tests set the keys and flags they rely on first, and ad checks look
 * only at entries added since a count taken earlier. Waits are unscaled seconds cut into 20 ms
 * frames, so a lowered time scale stretches game time.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static readonly AdsManager ads = AdsManager.Instance;
    /// <summary>
    /// The steering modes in the order the control button cycles through them, so the mode after
    /// one is at the next index modulo 3.
    /// </summary>
    static readonly string[] modes = { "tilt", "button", "steering" };

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    static string Printed(params string[] commands)
    {
        // The console is swapped for a StringWriter only for these commands and put back in
        // finally, so a command that throws cannot leave it captured.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    /// <summary>
    /// Starts the game and waits out the splash, with levelNum levels unlocked.
    /// </summary>
    static MainMenuScript Menu(int levelNum)
    {
        // levelNum is set before the start so the menu reads it, and MainMenuScript.isNext is
        // cleared because static fields survive Host.Start; the onNextLevel tests show a set flag
        // makes the next menu open at level selection.
        PlayerPrefs.SetInt("levelNum", levelNum);
        MainMenuScript.isNext = false;
        Host.Start();
        // The splash opens the menu after exactly 12 seconds, 600 frames.
        Run("wait 12");
        return Find<MainMenuScript>();
    }

    static PlayUI Play(int level, int levelNum = 15)
    {
        Menu(levelNum);
        // A selected level's scene loads 8 seconds later, so the wait ends in gameplay.
        Run("click onPlayClick", "click selectLevel " + level, "wait 8");
        return Find<PlayUI>();
    }

    static int Camera(PlayUI ui)
    {
        GameObject[] cameras = { ui.camera1, ui.camera2, ui.camera3 };
        // Single throws unless exactly one of the three cameras is active, so every use also
        // checks that one camera stays on.
        return Enumerable.Range(0, 3).Single(n => cameras[n].activeSelf);
    }

    static void AssertSteering(string mode)
    {
        Assert.Equal(mode == "tilt", RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(mode == "steering", RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    // One test a job.

    [Fact]
    public void Splash_shows_the_banner_then_opens_the_menu_after_12_seconds()
    {
        Host.Start();
        Assert.Equal("top-right", ads.banner);
        int asked = ads.asked.Count;
        // 11.9 seconds are 595 frames, one short of 12 seconds; the next 0.1 seconds add the last
        // five.
        Run("wait 11.9");
        Assert.Equal("loading", Engine.scene);
        Run("wait 0.1");
        Assert.Equal("Main_Menu", Engine.scene);
        Assert.Equal(new[] { "interstitial", "interstitial" }, ads.asked.Skip(asked));
    }

    [Fact]
    public void Menu_opens_at_the_main_panel_with_the_unlocked_levels_shown()
    {
        MainMenuScript menu = Menu(3);
        Assert.True(menu.MainmenuPanel.activeSelf);
        Assert.False(menu.LevelSelecctionPanel.activeSelf);
        // With levelNum 3 the locks over levels 0 to 2 are hidden and the fourth still shows.
        Assert.Equal(new[] { false, false, false, true }, menu.locks.Take(4).Select(l => l.activeSelf));
        Assert.Equal("bottom-left", ads.banner);
    }

    [Fact]
    public void Play_shows_the_level_selection_and_back_returns()
    {
        MainMenuScript menu = Menu(1);
        Run("click onPlayClick");
        Assert.True(menu.LevelSelecctionPanel.activeSelf);
        Assert.False(menu.MainmenuPanel.activeSelf);
        Assert.Equal("top", ads.banner);
        Run("click backClick");
        Assert.True(menu.MainmenuPanel.activeSelf);
        Assert.False(menu.LevelSelecctionPanel.activeSelf);
        Assert.Equal("bottom-left", ads.banner);
    }

    [Fact]
    public void Selecting_an_unlocked_level_loads_it_8_seconds_later()
    {
        MainMenuScript menu = Menu(2);
        Run("click onPlayClick", "click selectLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.True(menu.LoadingPanel.activeSelf);
        Assert.Null(ads.banner);
        Assert.Equal("interstitial", ads.asked.Last());
        Run("wait 7.9");
        Assert.Equal("Main_Menu", Engine.scene);
        Run("wait 0.1");
        Assert.True(Find<PlayUI>().levels[1].activeSelf);
    }

    [Fact]
    public void Rate_us_and_more_open_the_store_pages()
    {
        Menu(1);
        string printed = Printed("click rateUs", "click more");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", printed);
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", printed);
    }

    [Fact]
    public void Quit_dialog_returns_on_no_and_quits_on_yes()
    {
        MainMenuScript menu = Menu(1);
        Run("click onQuitClick");
        Assert.True(menu.QuitPanel.activeSelf);
        Assert.False(menu.MainmenuPanel.activeSelf);
        Run("click onNoClick");
        Assert.False(menu.QuitPanel.activeSelf);
        Assert.True(menu.MainmenuPanel.activeSelf);
        Assert.False(Engine.quit);
        Run("click onQuitClick", "click onYesClick");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Sound_toggle_is_saved_and_restored_by_the_next_menu()
    {
        // 0 means sound off, so the first menu starts paused; the click turns sound on, and the
        // second Menu call, a fresh start, must read that back from PlayerPrefs.
        PlayerPrefs.SetInt("SoundOnOrOff", 0);
        Menu(1);
        Assert.True(AudioListener.pause);
        Assert.Equal("SoundOf", Find<Sound>().soundButton.image.sprite.name);
        Run("click SoundOnOffSprite");
        Assert.False(AudioListener.pause);
        Assert.Equal("soundOn", Find<Sound>().soundButton.image.sprite.name);
        Menu(1);
        Assert.False(AudioListener.pause);
        Assert.Equal("soundOn", Find<Sound>().soundButton.image.sprite.name);
    }

    [Fact]
    public void Level_starts_with_its_object_and_a_countdown()
    {
        PlayUI ui = Play(3);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 15).Where(n => ui.levels[n].activeSelf));
        // The countdown's first tick comes one second in: nothing shows at 0.9 seconds and "1:59"
        // shows at 1.0.
        Run("wait 0.9");
        Assert.Null(ui.timeText.text);
        Run("wait 0.1");
        Assert.Equal("1:59", ui.timeText.text);
    }

    [Fact]
    public void Pause_stops_the_timer_and_resume_goes_on_from_the_same_second()
    {
        PlayUI ui = Play(0);
        Run("wait 1.5", "click onPauseClick");
        Assert.True(ui.levelPausePannel.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("bottom", ads.banner);
        Assert.Equal("pause ad", ads.asked.Last());
        // 1100 seconds of frames at time scale 0.001 are 1.1 scaled seconds; from the pause at 1.5
        // that passes 2.0, where the next tick would fall, yet the text stays 1:59, so the timer
        // is stopped, not slowed. After resuming, the next tick comes a full second later.
        Run("wait 1100");
        Assert.Equal("1:59", ui.timeText.text);
        Run("click onResumeClick");
        Assert.False(ui.levelPausePannel.activeSelf);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(ads.banner);
        Run("wait 0.9");
        Assert.Equal("1:59", ui.timeText.text);
        Run("wait 0.1");
        Assert.Equal("1:58", ui.timeText.text);
    }

    [Fact]
    public void Restart_menu_and_next_level_leave_the_level()
    {
        PlayUI ui = Play(2);
        // The restart's scene is built at the end of its command, and one second later its own
        // timer shows 1:59.
        Run("wait 3", "click onRestartClick", "wait 1");
        Assert.NotSame(ui, Find<PlayUI>());
        Assert.True(Find<PlayUI>().levels[2].activeSelf);
        Assert.Equal("1:59", Find<PlayUI>().timeText.text);
        Run("click onMenuClick");
        Assert.True(Find<MainMenuScript>().MainmenuPanel.activeSelf);
        Play(2);
        Run("click onNextLevel");
        Assert.True(Find<MainMenuScript>().LevelSelecctionPanel.activeSelf);
        Assert.False(Find<MainMenuScript>().MainmenuPanel.activeSelf);
    }

    [Fact]
    public void Steering_cycles_tilt_buttons_and_wheel_showing_the_next()
    {
        PlayUI ui = Play(0);
        // This click only brings the mode to a known step; each later click must apply the mode
        // the button showed and then show the one after it.
        Run("click ControlType");
        for (int n = 0; n < 3; n++)
        {
            string next = ui.TiltArrowSteer.image.sprite.name;
            Run("click ControlType");
            AssertSteering(next);
            Assert.Equal(modes[(Array.IndexOf(modes, next) + 1) % 3], ui.TiltArrowSteer.image.sprite.name);
        }
    }

    [Fact]
    public void Camera_cycles_camera1_camera2_camera3()
    {
        PlayUI ui = Play(0);
        Run("click changeCamera");
        for (int n = 0; n < 3; n++)
        {
            int next = (Camera(ui) + 1) % 3;
            Run("click changeCamera");
            Assert.Equal(next, Camera(ui));
        }
    }

    [Fact]
    public void Crash_offers_the_video_and_shows_the_fail_panel()
    {
        PlayUI ui = Play(0);
        // Only an object tagged collide counts as a crash; a wall does not open the video panel.
        Run("hit wall");
        Assert.False(ui.videopanel.activeSelf);
        string printed = Printed("hit collide");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(ui.videopanel.activeSelf);
        Assert.True(ui.levelFailPannel.activeSelf);
        // Split gives one more piece than there are matches, so the marker was printed exactly
        // twice.
        Assert.Equal(2, printed.Split("ssssssss").Length - 1);
        Run("click nobtn");
        Assert.False(ui.videopanel.activeSelf);
        Assert.True(ui.levelFailPannel.activeSelf);
    }

    [Fact]
    public void Finishing_the_highest_level_shows_the_complete_panel_and_unlocks_the_next()
    {
        // levelNum 3 leaves levels 0 to 2 open, so level 2 is the highest; the complete panel
        // shows between 0.08 and 0.1 seconds after the finish, on the fifth frame, and levelNum
        // goes from 3 to 4.
        PlayUI ui = Play(2, 3);
        Run("enter finish", "wait 0.08");
        Assert.False(ui.levelCompletePannel.activeSelf);
        Run("wait 0.02");
        Assert.True(ui.levelCompletePannel.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("levelNum"));
    }

    [Fact]
    public void Rewarded_video_revives_the_bus_at_the_respawn_point()
    {
        // The static flag would survive the previous test, so it is cleared and handlers get
        // attached to the new ad object that Host.Start makes.
        RewardedVideo_Admob.rewardBasedEventHandlersSet = false;
        PlayUI ui = Play(0);
        Assert.Equal("Loading...", Find<RewardedVideo_Admob>().infoText.text);
        // One frame lets the load asked for at start answer before the crash and the reward.
        Run("wait 0.02", "hit collide", "click Reward_Video_Show");
        Transform bus = Find<gameplaycontrol>().transform;
        Assert.Equal(new Vector3(0, 0, 40), bus.position);
        Assert.Equal(new Quaternion(0, 1, 0, 0), bus.rotation);
        Assert.False(ui.videopanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        // Showing used the ad up; a new load is asked for and answers on the next frame.
        Run("wait 0.02");
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Run("click ResetScene");
        Assert.Equal("loading", Engine.scene);
    }

    [Fact]
    public void Ad_panels_move_the_banner_and_ask_for_fail_ads()
    {
        MainMenuScript menu = Menu(1);
        menu.LoadingPanel.SetActive(true);
        Assert.Equal("top-left", ads.banner);
        menu.LoadingPanel.SetActive(false);
        Assert.Null(ads.banner);
        Play(0);
        int asked = ads.asked.Count;
        Run("enter finish", "wait 0.1");
        Assert.Equal("bottom", ads.banner);
        Run("click onRestartClick", "hit collide");
        // The complete panel and, after the restart, the fail panel each add one fail ad.
        Assert.Equal(new[] { "fail ad", "fail ad" }, ads.asked.Skip(asked));
    }

    // The rules that the jobs rest on.

    [Fact]
    public void Locked_level_taps_are_ignored()
    {
        MainMenuScript menu = Menu(2);
        // level is preset to 0 so a tap that did nothing leaves it there.
        PlayerPrefs.SetInt("level", 0);
        Run("click onPlayClick", "click selectLevel 2", "wait 8");
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Assert.False(menu.LoadingPanel.activeSelf);
        Assert.Equal("Main_Menu", Engine.scene);
    }

    [Fact]
    public void Timer_stops_at_0_with_the_video_offer_and_declining_fails_the_level()
    {
        PlayUI ui = Play(0);
        // The 120-second countdown reaches 0:00 at exactly 120 seconds, when the video offer
        // opens, and then stays there.
        Run("wait 119");
        Assert.False(ui.videopanel.activeSelf);
        Run("wait 1");
        Assert.Equal("0:00", ui.timeText.text);
        Assert.True(ui.videopanel.activeSelf);
        Run("wait 2");
        Assert.Equal("0:00", ui.timeText.text);
        Run("click nobtn");
        Assert.False(ui.videopanel.activeSelf);
        Assert.True(ui.levelFailPannel.activeSelf);
    }

    [Fact]
    public void Next_level_opens_the_selection_only_once()
    {
        Play(0);
        // The selection opens once after onNextLevel; the menu reached later through onMenuClick
        // opens at the main panel again.
        Run("click onNextLevel", "click selectLevel 1", "wait 8", "click onMenuClick");
        Assert.True(Find<MainMenuScript>().MainmenuPanel.activeSelf);
        Assert.False(Find<MainMenuScript>().LevelSelecctionPanel.activeSelf);
    }

    [Fact]
    public void Steering_and_camera_cycles_stay_independent()
    {
        PlayUI ui = Play(0);
        Run("click ControlType", "click changeCamera");
        string next = ui.TiltArrowSteer.image.sprite.name;
        int camera = Camera(ui);
        Run("click ControlType");
        AssertSteering(next);
        Run("click changeCamera");
        Assert.Equal((camera + 1) % 3, Camera(ui));
    }

    [Fact]
    public void Only_finishing_the_highest_unlocked_level_unlocks_and_none_beyond_15()
    {
        Play(0, 3);
        // Finishing level 0 while levelNum is 3 leaves it at 3; finishing level 14 with all 15
        // open leaves it at 15.
        Run("enter finish", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("levelNum"));
        Play(14, 15);
        Run("enter finish", "wait 0.1");
        Assert.Equal(15, PlayerPrefs.GetInt("levelNum"));
    }

    [Fact]
    public void Video_with_none_loaded_falls_back_or_only_loads_and_a_failed_load_says_why()
    {
        RewardedVideo_Admob.rewardBasedEventHandlersSet = false;
        Play(0);
        RewardedVideo_Admob admob = Find<RewardedVideo_Admob>();
        // An empty ad unit id makes the load fail; with nothing loaded, Reward_Video_Show falls
        // back to AdsManager's rewarded video, while the admob-only variant asks for nothing else
        // and only starts a new load.
        admob.rewardedVideoID = "";
        Run("click Reward_Video_Show");
        Assert.Equal("rewarded video", ads.asked.Last());
        int asked = ads.asked.Count;
        Run("wait 0.02");
        Assert.Equal("Video Load Failed no ad unit id given", admob.infoText.text);
        Run("click Reward_Video_Show_Only_Admob");
        Assert.Equal(asked, ads.asked.Count);
        Assert.Equal("Loading...", admob.infoText.text);
    }
}
