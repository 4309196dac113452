/*
 * Drives the MapEditor scene through the host with pointer commands (down, enter, up, exit, click)
 * on grid cells and brick markers. It then reads back cell layers, undo history, saved JSON and
 * the load list. Paint selects a tool, then presses and releases on one cell, so each call paints
 * that one cell. One test sorts file names with AlphanumComparatorFast directly, without the host.
 */
using System.IO;
using Xunit;

public class MapEditorTests
{
    static string Paint(string tool, string cell)
    {
        return "click Tools/" + tool + "\ndown Grid/" + cell + "\nup Grid/" + cell;
    }

    [Fact]
    public void PaintsCellsWithEachToolByClickAndDrag()
    {
        // A press and release with no tool chosen leaves Cell_3_3 empty. Pressing on Cell_0_0 and
        // entering Cell_1_0 before release paints both, while entering Cell_2_0 after the release
        // paints nothing.
        string output = new HostRun().Run("MapEditor",
            "down Grid/Cell_3_3", "up Grid/Cell_3_3",
            "click Tools/BLOCK_8", "down Grid/Cell_0_0", "enter Grid/Cell_1_0", "up Grid/Cell_1_0", "enter Grid/Cell_2_0",
            Paint("FRUIT", "Cell_0_1"), Paint("VINE", "Cell_0_1"), Paint("LEAVES_2", "Cell_0_1"),
            Paint("STONE", "Cell_1_1"), Paint("BUSH_3", "Cell_2_1"), Paint("FLOOR_2", "Cell_3_1"), Paint("FLAG_16", "Cell_3_1"),
            "show Grid");

        Assert.Contains("Cell_3_3/Num\n    Text \"\"", output);
        Assert.Contains("Cell_0_0/Num\n    Text \"8\"", output);
        Assert.Contains("Cell_1_0/Num\n    Text \"8\"", output);
        Assert.Contains("Cell_2_0/Num\n    Text \"\"", output);
        // FRUIT goes to Attr1. VINE and then LEAVES_2 on the same cell end with Attr2 as editor_7
        // and its value text 2.
        Assert.Contains("Cell_0_1/Attr1\n    Image sprite=editor_0 fill=1.00 enabled=True", output);
        Assert.Contains("Cell_0_1/Attr2\n    Image sprite=editor_7 fill=1.00 enabled=True", output);
        Assert.Contains("Cell_0_1/Attr2Value\n    Text \"2\" enabled=True", output);
        // STONE and BUSH_3 fill the Block layer, FLOOR_2 the Background, and FLAG_16 the Target
        // text, each checked by sprite name or text.
        Assert.Contains("Cell_1_1/Block\n    Image sprite=editor_6 fill=1.00 enabled=True", output);
        Assert.Contains("Cell_2_1/Block\n    Image sprite=editor_15 fill=1.00 enabled=True", output);
        Assert.Contains("Cell_3_1/Background\n    Image sprite=editor_11 fill=1.00 enabled=True", output);
        Assert.Contains("Cell_3_1/Target\n    Text \"16\"", output);
    }

    [Fact]
    public void TimeBombCounterNeverGoesUnderOne()
    {
        // Three TIMEBOMB_2 strokes must leave the counter at 3, and three TIMEBOMB_1 strokes after
        // them must stop at 1, not below.
        string output = new HostRun().Run("MapEditor",
            Paint("TIMEBOMB_2", "Cell_0_0"), Paint("TIMEBOMB_2", "Cell_0_0"), Paint("TIMEBOMB_2", "Cell_0_0"), "show Grid/Cell_0_0/AttrValue",
            Paint("TIMEBOMB_1", "Cell_0_0"), Paint("TIMEBOMB_1", "Cell_0_0"), Paint("TIMEBOMB_1", "Cell_0_0"), "show Grid/Cell_0_0/AttrValue");

        Assert.Contains("AttrValue\n    Text \"3\" enabled=True", output);
        // EndsWith makes sure the last show, not the earlier one, holds the 1.
        Assert.EndsWith("AttrValue\n    Text \"1\" enabled=True color=RGBA(1.000, 1.000, 1.000, 1.000)\n", output);
    }

    [Fact]
    public void RemoveToolClearsOnlyItsLayer()
    {
        string cell = "Cell_0_0";
        // A block, fruit, floor and flag go on one cell. Then REMOVE_1, REMOVE_4, REMOVE_5 and
        // REMOVE_6 each clear one layer, while the next show proves the other layers are kept.
        string output = new HostRun().Run("MapEditor",
            Paint("BLOCK_8", cell), Paint("FRUIT", cell), Paint("FLOOR_1", cell), Paint("FLAG_4", cell),
            Paint("REMOVE_1", cell), "show Grid/Cell_0_0/Attr1", "show Grid/Cell_0_0/Num",
            Paint("REMOVE_4", cell), "show Grid/Cell_0_0/Num",
            Paint("REMOVE_5", cell), "show Grid/Cell_0_0/Background", "show Grid/Cell_0_0/Flag",
            Paint("REMOVE_6", cell), "show Grid/Cell_0_0/Flag");

        // shown[1] is Attr1 off after REMOVE_1, [2] Num still 8, [3] Num empty after REMOVE_4, [4]
        // Background off after REMOVE_5, [5] Flag still on, and [6] Flag off after REMOVE_6.
        string[] shown = output.Split("Grid/Cell_0_0/");
        Assert.Contains("enabled=False", shown[1]);
        Assert.Contains("\"8\"", shown[2]);
        Assert.Contains("\"\"", shown[3]);
        Assert.Contains("enabled=False", shown[4]);
        Assert.Contains("enabled=True", shown[5]);
        Assert.Contains("enabled=False", shown[6]);
    }

    [Fact]
    public void UndoAndRedoAndANewEditDropsRedo()
    {
        // Two edits are undone in reverse order and then redone. One more undo followed by a new
        // paint on Cell_1_0 must leave nothing to redo, so the fruit stays removed.
        string output = new HostRun().Run("MapEditor",
            Paint("BLOCK_2", "Cell_0_0"), Paint("FRUIT", "Cell_0_0"),
            "click Undo", "show Grid/Cell_0_0/Attr1", "click Undo", "show Grid/Cell_0_0/Num",
            "click Redo", "click Redo", "show Grid/Cell_0_0/Attr1", "show Grid/Cell_0_0/Num",
            "click Undo", Paint("BLOCK_4", "Cell_1_0"), "click Redo", "show Grid/Cell_0_0/Attr1");

        string[] shown = output.Split("Grid/Cell_0_0/");
        Assert.Contains("enabled=False", shown[1]);
        Assert.Contains("\"\"", shown[2]);
        Assert.Contains("sprite=editor_0 fill=1.00 enabled=True", shown[3]);
        Assert.Contains("\"2\"", shown[4]);
        Assert.Contains("remove : 1,1", output);
        Assert.Contains("enabled=False", shown[5]);
    }

    [Fact]
    public void MarksBricksOnlyWithTheBrickTool()
    {
        // Clicking a brick with no tool leaves it clear. With BRICK, a click marks it red,
        // hovering another shows red until the pointer leaves, and a second click clears the first
        // brick again.
        string output = new HostRun().Run("MapEditor",
            "click Bricks/Brick_0_0", "show Bricks/Brick_0_0",
            "click Tools/BRICK", "click Bricks/Brick_0_0", "show Bricks/Brick_0_0",
            "enter Bricks/Brick_1_0", "show Bricks/Brick_1_0", "exit Bricks/Brick_1_0", "show Bricks/Brick_1_0",
            "click Bricks/Brick_0_0", "show Bricks/Brick_0_0");

        // Each piece after the split is one show: [1] before the tool, [2] marked, [3] hovered,
        // [4] after exit, [5] after the second click.
        string[] shown = output.Split("Bricks/Brick_");
        Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 0.000)", shown[1]);
        Assert.Contains("color=RGBA(1.000, 0.000, 0.000, 1.000)", shown[2]);
        Assert.Contains("color=RGBA(1.000, 0.000, 0.000, 1.000)", shown[3]);
        Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 0.000)", shown[4]);
        Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 0.000)", shown[5]);
    }

    [Fact]
    public void SavesMissionTypeConditionsBricksAndCells()
    {
        HostRun host = new HostRun();
        // ClearBlock must show the Conditions panel. Of three condition rows, only the first
        // (block option 3, count 5) is saved, and as blockID 8; the row with count x and the row
        // with no block picked leave nothing.
        string output = host.Run("MapEditor",
            "click Missions/ClearBlock", "show Conditions",
            "pick Conditions/Condition_0/Block 3", "type Conditions/Condition_0/Count 5",
            "pick Conditions/Condition_1/Block 2", "type Conditions/Condition_1/Count x",
            "type Conditions/Condition_2/Count 4",
            Paint("BLOCK_2", "Cell_1_0"), "click Tools/BRICK", "click Bricks/Brick_2_0",
            "type MapName stage7", "click Save");

        Assert.DoesNotContain("Conditions (inactive)", output);
        // The map is written under the host's data folder as Maps/<name>.json, so the test reads
        // the file itself.
        string json = File.ReadAllText(Path.Combine(host.dataDir, "Maps", "stage7.json"));
        Assert.Contains("\"mapType\":1", json);
        Assert.Contains("\"conditionClears\":[{\"blockID\":8,\"count\":5,\"clearCount\":0}]", json);
        // Brick_2_0 is the third entry of bricks and the only one marked. Cell_1_0 is saved with x
        // 1, y 0 and data "2".
        Assert.Contains("\"bricks\":[false,false,true,false", json);
        Assert.Contains("{\"x\":1,\"y\":0,\"data\":\"2\",\"uid\":2", json);
        Assert.Contains("\"mapName\":\"stage7\"", json);
    }

    [Fact]
    public void NaturalOrderComparesDigitRunsByValueAndTextRunsAsText()
    {
        // Digit runs compare by value, so map9 comes before map9a before map10, and a
        // fourteen-digit run, beyond the int range, still sorts after 10. Text runs compare as
        // text, so a2 comes before b1.
        FileInfo[] files = { new FileInfo("map10.json"), new FileInfo("b1.json"), new FileInfo("map9.json"), new FileInfo("a2.json"), new FileInfo("map9a.json"), new FileInfo("map20261214054300.json") };
        System.Array.Sort(files, new AlphanumComparatorFast());

        Assert.Equal(new[] { "a2.json", "b1.json", "map9.json", "map9a.json", "map10.json", "map20261214054300.json" }, System.Array.ConvertAll(files, f => f.Name));
    }

    [Fact]
    public void LoadListsMapsInNaturalOrderAndRestoresOne()
    {
        // Saves maps named 10, 2 and 1, the last with other contents. The list must read 1, 2, 10,
        // and entry #2, the third, restores map 10's block, Flag mission and name.
        string output = new HostRun().Run("MapEditor",
            "type MapName 10", Paint("BLOCK_2", "Cell_0_0"), "click Missions/Flag", "click Save",
            "type MapName 2", "click Save",
            "type MapName 1", Paint("BLOCK_4", "Cell_0_0"), "click Missions/Score", "click Save",
            "click Load", "show LoadPopup/Scroll/Content",
            "click LoadPopup/Scroll/Content/#2", "show LoadPopup", "show Grid/Cell_0_0/Num", "show Missions/Flag", "show MapName",
            "click Load", "click LoadPopup/Close", "show LoadPopup");

        Assert.Contains("\"1.json\"", output);
        Assert.True(output.IndexOf("\"1.json\"") < output.IndexOf("\"2.json\"") && output.IndexOf("\"2.json\"") < output.IndexOf("\"10.json\""));
        Assert.Contains("Grid/Cell_0_0/Num\n    Text \"2\"", output);
        Assert.Contains("Missions/Flag\n    Toggle isOn=True", output);
        Assert.Contains("MapName\n    InputField \"10\"", output);
        // The popup closes both after a map is picked and after Close, so it shows as inactive
        // twice.
        Assert.Equal(2, output.Split("LoadPopup (inactive)").Length - 1);
    }
}
