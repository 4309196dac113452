/*
 * Plays the Game scene through the host process and checks what it prints. Each test sends a new
 * HostRun commands such as set, active, wait, click, show, pref, prefs and scene, then searches
 * the text that comes back. Several tests split that text on a repeated marker so that each piece
 * holds one show or one prefs dump, and check the pieces in order. A scene command mid-run starts
 * the scene again while the prefs saved in the same data folder stay, which is how saving and
 * replays are tested.
 */
using System.Linq;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Opens the result popup and waits five seconds so that what it runs on opening has finished
    /// before the next command.
    /// </summary>
    const string Result = "active ResultPopup on\nwait 5";

    /// <summary>
    /// One whole stage: sets the score, shows the result, presses one of its buttons and waits
    /// briefly for that button's work.
    /// </summary>
    static string Play(int score, string button)
    {
        return "set Data_Manager.Instance.m_Score " + score + "\n" + Result + "\nclick ResultPopup/" + button + "\nwait 0.1";
    }

    /// <summary>
    /// Counts occurrences as the number of split pieces minus one: "a,b,a" split on "a" gives three
    /// pieces, so 2.
    /// </summary>
    static int Count(string output, string text)
    {
        return output.Split(text).Length - 1;
    }

    [Fact]
    public void DebugButtonsFillTheBoard()
    {
        string output = new HostRun().Run("Game", "click Test/8", "show Blocks", "click Test/4", "show Blocks");

        // shown[0] is what came before the first show; shown[1] and shown[2] are the board after
        // each debug button, and the quoted words are the block labels.
        string[] shown = output.Split("Blocks\n");
        Assert.Equal(new[] { "\"1\"", "\"2\"", "\"4\"" }, shown[1].Split(' ').Where(word => word.StartsWith("\"")));
        Assert.Equal(new[] { "\"1\"", "\"2\"" }, shown[2].Split(' ').Where(word => word.StartsWith("\"")));
    }

    [Fact]
    public void StageResultGivesStarsCoinsAndMilestonesAndSaves()
    {
        // 48 stars plus the three stars of a 3500 score crosses 50, so the milestone reward line
        // appears. The second run replays the same stage after a scene reload.
        string output = new HostRun().Run("Game",
            "set PlayerData.instance.totalStar 48", "set Data_Manager.Instance.m_Score 3500", Result,
            "show ResultPopup/Gold", "show ResultPopup/TotalStar", "prefs",
            "scene Game", "set Data_Manager.Instance.m_Score 3500", Result, "show Coin", "prefs");

        // 1010 is the 1000 of the milestone line plus 10 more. Coin still shows it after the
        // reload, so the gold was saved.
        Assert.Contains("ResultPopup/Gold\n    TextMeshProUGUI \"1010\"", output);
        Assert.Contains("ResultPopup/TotalStar\n    TextMeshProUGUI \"x 51\"", output);
        Assert.Contains("50 획득 : 1000", output);
        Assert.Contains("[Leaderboard] best stage 1", output);
        Assert.Contains("PlayerData = {\"totalStar\":51,\"lastOpenLevel\":1,\"scores\":[{\"star\":3,\"score\":3500", output);
        Assert.Contains("Coin\n    TextMeshProUGUI \"1010\"", output);
        // Only the last dump is checked here: replaying for the same three stars must leave
        // totalStar at 51.
        Assert.Contains("\"totalStar\":51,", output.Substring(output.LastIndexOf("PlayerData")));
    }

    [Fact]
    public void StarsFollowTheThresholdsAndAReplayCountsNoStarTwice()
    {
        // Plays the same stage three times from 9 stars: 2000 gives two stars, 500 gives fewer
        // than the saved best, and 3000 gives three.
        string output = new HostRun().Run("Game",
            "set PlayerData.instance.totalStar 9", "set Data_Manager.Instance.m_Score 2000", Result, "prefs",
            "scene Game", "set Data_Manager.Instance.m_Score 500", Result, "prefs",
            "scene Game", "set Data_Manager.Instance.m_Score 3000", Result, "prefs");

        // Skip(1) drops the text before the first dump, so saved[i] is the dump after play i+1.
        string[] saved = output.Split("PlayerData = ").Skip(1).ToArray();
        Assert.StartsWith("{\"totalStar\":11,\"lastOpenLevel\":1,\"scores\":[{\"star\":2,", saved[0]);
        // The 500 replay keeps the saved best of two stars and adds nothing to 11.
        Assert.StartsWith("{\"totalStar\":11,\"lastOpenLevel\":1,\"scores\":[{\"star\":2,", saved[1]);
        // Going from two stars to three adds only the one new star, taking 11 to 12.
        Assert.StartsWith("{\"totalStar\":12,\"lastOpenLevel\":1,\"scores\":[{\"star\":3,", saved[2]);
        Assert.Contains("Coin = 210", output);
    }

    [Fact]
    public void ResultButtonsGoToNextRetryAndMain()
    {
        // Next moves on to stage 2, and Retry must keep the player on stage 2, so the stage text
        // is expected twice.
        string output = new HostRun().Run("Game",
            Play(100, "Next"), Result, "show ResultPopup/Stage", "show ResultPopup/Next",
            "click ResultPopup/Retry", "wait 0.1", Result, "show ResultPopup/Stage",
            "click ResultPopup/Main", "wait 0.1", "show Popups");

        Assert.Equal(2, Count(output, "ResultPopup/Stage\n    TextMeshProUGUI \"Stage 2\""));
        // The Next button of this stage-2 result is expected to be disabled.
        Assert.Contains("ResultPopup/Next\n    Button interactable=False", output);
        // After Main, the Popups object is expected to hold a PopupHelper.
        Assert.Contains("Popups\n    PopupHelper", output);
    }

    [Fact]
    public void InterstitialShowsEveryThirdPlayFromTheFifthOnNextAndRetryAndAboveFourOnMain()
    {
        // TotalPlayTime is set to 3 and the scene reloaded before the first play; the one prefs
        // dump, taken after that first play, must read 5.
        string output = new HostRun().Run("Game",
            "pref TotalPlayTime 3", "scene Game", Play(100, "Retry"), "prefs",
            Play(100, "Retry"), Play(100, "Retry"), Play(100, "Retry"), Play(100, "Next"), Play(100, "Main"));

        // fromFive[0] is all output up to that dump, first play included, and fromFive[1] is the
        // five plays after it: no interstitial before, three after.
        string[] fromFive = output.Split("TotalPlayTime = 5");
        Assert.Equal(2, fromFive.Length);
        Assert.Equal(0, Count(fromFive[0], "[Ads] interstitial shown"));
        Assert.Equal(3, Count(fromFive[1], "[Ads] interstitial shown"));
    }

    [Fact]
    public void RatingIsOfferedEveryTenthClearUntilRatedOrIgnoredThrice()
    {
        // There are four rounds, each setting StageClear just short of a multiple of ten and
        // reloading. 8 plus two clears reaches 10 and the popup shows. 19 with two ignores already
        // gives a third Later. 29 with three ignores must not show it. 39 with the ignores reset
        // reaches 40, and Rate is pressed.
        string output = new HostRun().Run("Game",
            "pref StageClear 8", "scene Game", Play(100, "Retry"), Play(100, "Retry"), "show RatePopup",
            "click RatePopup/Later", "wait 0.1", "prefs",
            "pref StageClear 19", "pref RateIgnore 2", "scene Game", Play(100, "Retry"), "click RatePopup/Later", "wait 0.1", "prefs",
            "pref StageClear 29", "scene Game", Play(100, "Retry"), "show RatePopup",
            "pref RateIgnore 0", "pref StageClear 39", "scene Game", Play(100, "Main"), "click RatePopup/Rate", "wait 0.1", "show Popups", "prefs");

        // IndexOf finds the first of each, so the active popup of round one must come before the
        // inactive one of round three.
        Assert.True(output.IndexOf("RatePopup\n    RatePopup") < output.IndexOf("RatePopup (inactive)\n    RatePopup"));
        Assert.Contains("RateIgnore = 1", output);
        Assert.Contains("RateIgnore = 3", output);
        // Rate opens a store URL, records RateComplete and ends on the screen whose Popups object
        // holds a PopupHelper.
        Assert.Contains("OpenURL market://details?id=", output);
        Assert.Contains("RateComplete = 1", output);
        Assert.Contains("Popups\n    PopupHelper", output);
    }

    [Fact]
    public void DailyRewardFromTheResultGrantsOnceAndDoubles()
    {
        // After the result, DailyButton opens day one marked Today, and Double runs a rewarded ad.
        // Pressing DailyButton again after the reward was taken must leave the popup and its
        // effect inactive.
        string output = new HostRun().Run("Game",
            Result, "active ResultPopup/DailyButton on", "click ResultPopup/DailyButton",
            "show DailyRewardPopup/Day1/Title", "show Coin", "click DailyRewardPopup/Double", "show Coin",
            "click DailyRewardPopup/Close", "active ResultPopup/DailyButton on", "click ResultPopup/DailyButton", "show DailyRewardPopup");

        Assert.Contains("Day1/Title\n    TextMeshProUGUI \"Today\"", output);
        // 60 before doubling and 110 after: the rewarded ad's callback adds another 50.
        Assert.Contains("Coin\n    TextMeshProUGUI \"60\"", output);
        Assert.Contains("[Ads] rewarded ad shown", output);
        Assert.Contains("Coin\n    TextMeshProUGUI \"110\"", output);
        Assert.Contains("DailyRewardPopup (inactive)", output);
        Assert.Contains("Day1/Effect1 (inactive)", output);
    }

    [Fact]
    public void MusicTimerRingFollowsTheMusicAndRestartsIt()
    {
        // Checks the ring's fill two seconds in, that after 8.5 seconds the music plays with a
        // time under one second, and that it has stopped 0.3 seconds after the result popup opens.
        string output = new HostRun().Run("Game",
            "wait 2", "show SoundTimer/Ring", "wait 6.5", "show Sound_Manager/Music",
            "active ResultPopup on", "wait 0.3", "show Sound_Manager/Music");

        Assert.Contains("Ring\n    Image sprite= fill=0.2", output);
        Assert.Contains("Music\n    AudioSource clip=Music playing=True time=0.", output);
        Assert.Contains("Music\n    AudioSource clip=Music playing=False", output);
    }

    [Fact]
    public void BackToEditorOnlyOnWindows()
    {
        // On Android the gui click at 10,10, and on Windows the one at 600,10, leave
        // BackToMapEditor in place, so it is shown twice. On Windows a click at 10,10 then opens
        // the map editor, whose Grid/Cell_0_0 holds a CellEditor.
        string output = new HostRun().Run("Game",
            "set Application.platform Android", "gui 10 10", "show BackToMapEditor",
            "set Application.platform WindowsPlayer", "gui 600 10", "show BackToMapEditor",
            "click Test/8", "gui 10 10", "show Grid/Cell_0_0");

        Assert.Equal(2, Count(output, "BackToMapEditor\n    BackToMapEditor"));
        Assert.Contains("Grid/Cell_0_0\n    CellEditor", output);
    }

    [Fact]
    public void PraiseSoundPlaysUnlessSfxIsOffAndGoesAway()
    {
        // Praise plays its sound when enabled and is gone 1.5 seconds later. After a reload with
        // SFX off, the same object keeps its AudioSource disabled and silent.
        string output = new HostRun().Run("Game",
            "active Praise on", "show Praise", "wait 1.5", "show Praise",
            "scene Game", "set Data_Manager.Instance.isSFXOn false", "active Praise on", "show Praise");

        Assert.Contains("Praise\n    Prasing_Script \n    AudioSource clip=Praise playing=True", output);
        // The show after the wait reports the object as missing.
        Assert.Contains("Error: no object Praise", output);
        Assert.Contains("AudioSource clip=Praise playing=False time=0.00 enabled=False", output);
    }

    [Fact]
    public void SfxPlaysOnEnableAfterTheFirstPlay()
    {
        // With playCount 0, enabling Popup plays nothing; with 1 it plays BUTTON_SOUND, which
        // shows in Data_Manager's oneShots list.
        string output = new HostRun().Run("Game",
            "set MainSceneScript.playCount 0", "active Popup on", "show Data_Manager",
            "active Popup off", "set MainSceneScript.playCount 1", "active Popup on", "show Data_Manager");

        string[] shown = output.Split("Data_Manager\n");
        Assert.Contains("oneShots=[]", shown[1]);
        Assert.Contains("oneShots=[BUTTON_SOUND]", shown[2]);
    }
}
