/*
 * Holds the editor grid and moves it to and from JSON map files. Start gives each cell and brick
 * its grid position. Save gathers cell, tile and brick state, the chosen mission type and the
 * valid clear conditions into a StageData and writes it. OpenLoadPopup lists saved files in
 * natural order, and Load pushes a chosen file back into the widgets and resets the undo history.
 * The CreationLevel classes describe a serializable table of groups holding per-step data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CreationLevelTable
{
    public CreationLevelGroup[] table;
    }

[Serializable]
public class CreationLevelGroup
{
    public int id;
    public List<CreationLevelData> group;
    }

[Serializable]
public class CreationLevelData
{
    public int step;
    public int highNumber;
    public int[] creationTable;
    }

/// <summary>
/// The map editor: a grid of cells and bricks, the mission toggles, the clear-condition rows and the
/// map name, saved as a StageData to Maps/NAME.json in persistentDataPath.
/// </summary>
public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Static. The mission toggles in BlockProperties write it, and Save reads it.
    /// </summary>
    public static MapMissionType curMapMissionType;
    /// <summary>
    /// These three brush values are passed to CellEditor.Brush on each stroke.
    /// </summary>
    public static bool isBrushTarget;
    public static int curBrushNumber;
    public static CellType curBrushCellType;

    public CellEditor[] cells;
    public BrickEditor[] bricks;
    public ConditionClear[] conditions;
    public BlockProperties[] missionTypes;
    public InputField mapName;
    public LoadPopup loadPopup;
    public MAPSIZE mapSize;
    public int mapSizeX = 4;
    public int mapSizeY = 4;

    string MapFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "Maps"); }
    }

    void Start()
    {
        // Cells and bricks are laid out row by row.
        for (int i = 0; i < cells.Length; i++)
        {
            // Row-major order: with mapSizeX 4, index 6 gets x 2 and y 1.
            cells[i].cellData.x = cells[i].tileData.x = i % mapSizeX;
            cells[i].cellData.y = cells[i].tileData.y = i / mapSizeX;
        }
        for (int i = 0; i < bricks.Length; i++)
        {
            bricks[i].index = i;
            bricks[i].x = i % mapSizeX;
            bricks[i].y = i / mapSizeX;
        }
    }

    public void Save()
    {
        StageData data = new StageData();
        // The arrays follow cell order, which Load relies on when it assigns entries back by
        // index.
        data.stages = cells.Select(cell => cell.cellData).ToArray();
        data.tiles = cells.Select(cell => cell.tileData).ToArray();
        data.bricks = bricks.Select(brick => brick.isSelected).ToArray();
        data.mapType = curMapMissionType;
        // Rows whose GetClearData is null are dropped, so the saved conditions are packed to the
        // front.
        data.conditionClears = conditions.Select(condition => condition.GetClearData).Where(clear => clear != null).ToArray();
        data.mapName = mapName.text;
        data.mapSize = mapSize;
        data.mapSizeX = mapSizeX;
        data.mapSizeY = mapSizeY;

        Directory.CreateDirectory(MapFolder);
        // The file is named after the map name field; saving under an existing name replaces that
        // file.
        File.WriteAllText(Path.Combine(MapFolder, data.mapName + ".json"), JsonUtility.ToJson(data));
        // Records the current history position as the saved one.
        CellEditor.historyManager.SetSave();
    }

    public void OpenLoadPopup()
    {
        // CreateDirectory also returns an existing folder, so listing works before any save.
        DirectoryInfo folder = Directory.CreateDirectory(MapFolder);
        FileInfo[] files = folder.GetFiles("*.json");
        // Natural order by file name, so map2 comes before map10.
        Array.Sort(files, new AlphanumComparatorFast());
        loadPopup.gameObject.SetActive(true);
        loadPopup.Open(files);
    }

    public void Load(string path)
    {
        StageData data = JsonUtility.FromJson<StageData>(File.ReadAllText(path));
        for (int i = 0; i < cells.Length; i++)
        {
            // The file must hold at least as many cells and bricks as the grid. The loaded objects
            // become the cells' live data.
            cells[i].UpdateCell(data.stages[i]);
            cells[i].UpdateTile(data.tiles[i]);
        }
        for (int i = 0; i < bricks.Length; i++)
        {
            bricks[i].isSelected = data.bricks[i];
            bricks[i].UpdateColor();
        }
        // Only the toggle whose mapType matches is switched on, and its listener then sets
        // curMapMissionType.
        foreach (BlockProperties mission in missionTypes)
            mission.GetComponent<Toggle>().isOn = mission.mapType == data.mapType;
        for (int i = 0; i < conditions.Length; i++)
        {
            ConditionClearData clear = i < data.conditionClears.Length ? data.conditionClears[i] : null;
            Dropdown dropdown = conditions[i].dropdown;
            // Rows beyond the saved conditions reset to option 0 with an empty count. FindIndex
            // gives -1 when no option text matches.
            dropdown.value = clear == null ? 0 : dropdown.options.FindIndex(option => option.text == clear.blockID.ToString());
            conditions[i].count.text = clear == null ? string.Empty : clear.count.ToString();
        }
        mapName.text = data.mapName;
        // History is cleared, because older entries describe cell states from before the load.
        CellEditor.historyManager.Clear();
    }

    public void Undo()
    {
        CellEditor.historyManager.Undo();
    }

    public void Redo()
    {
        CellEditor.historyManager.Redo();
    }
}
