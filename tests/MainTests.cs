using Xunit;

public class MainTests
{
    [Fact]
    public void StatsShowCollectedCellsAndTheirDescription()
    {
        // GetNumCell2 3 must show as 30% on Count_2 and as Count 3 in the description. Cell_1,
        // with no pref set, stays inactive, so clicking it only reports that.
        string output = new HostRun().Run("Main",
            "pref GetNumCell2 3", "pref HighScore 777", "scene Main", "active Popups/StatsPopup on",
            "click Popups/StatsPopup/Cells/Cell_1", "show Popups/StatsPopup/Desc",
            "click Popups/StatsPopup/Cells/Cell_2", "show Popups/StatsPopup");

        Assert.Contains("Popups/StatsPopup/Cells/Cell_1 is not active", output);
        Assert.Contains("Popups/StatsPopup/Desc (inactive)", output);
        Assert.Contains("HighScore\n    TextMeshProUGUI \"777\"", output);
        Assert.Contains("Count_2\n    TextMeshProUGUI \"30%\"", output);
        Assert.Contains("Count_3 (inactive)", output);
        Assert.Contains("Desc/BlockNum\n    TextMeshProUGUI \"8\"", output);
        Assert.Contains("Desc/Count\n    TextMeshProUGUI \"3\"", output);
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        // Unpaid answers leave coins at 0, the banner and the RemoveAds button shown, and no
        // RemoveAds pref written. Setting that pref to 1 and reloading hides both.
        string output = new HostRun().Run("Main",
            "active Popups/StorePopup on", "click Popups/StorePopup/Buy2500", "click Popups/StorePopup/RemoveAds",
            "show Popups/StorePopup/RemoveAds", "show Banner", "show Coin", "prefs",
            "pref RemoveAds 1", "scene Main", "active Popups/StorePopup on", "show Popups/StorePopup/RemoveAds", "show Banner");

        Assert.Contains("[Analytics] OpenPopup_Shop", output);
        Assert.Contains("[Billing] ITEM_2500: unpaid", output);
        Assert.Contains("[Billing] REMOVE_ADS: unpaid", output);
        Assert.Contains("Popups/StorePopup/RemoveAds\n    Button", output);
        Assert.Contains("Banner\n", output);
        Assert.Contains("Coin\n    TextMeshProUGUI \"0\"", output);
        Assert.DoesNotContain("RemoveAds =", output);
        Assert.Contains("Popups/StorePopup/RemoveAds (inactive)", output);
        Assert.Contains("Banner (inactive)", output);
    }
}
