/*
 * Defines the serializable data a saved map is made of: per-cell block and attribute data,
 * per-tile floor and flag data, and the StageData that JsonUtility writes. It also defines the
 * enums the editor tools and cells switch on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CellData
{
    public int x;
    public int y;

    public string data;
    /// <summary>
    /// Brush sets uid to the tool subtype, and -1 when a block is removed; SetCellColor reads it
    /// for the label color.
    /// </summary>
    public int uid;//근본 UID

    public CellType tileType;

    public BlockType blockType;
    public CellType1 attrType1;
    public CellType2 attrType2;
    public CellType3 attrType3;

    public ToolItemType attr1;
    public ToolItemType attr2;
    public ToolItemType attr3;

    public int attrValue1;
    public int attrValue2;
    public int attrValue3;
}


[Serializable]
public class TileData
{
    public int x;
    public int y;
    public string data;
    public int floor;
    /// <summary>
    /// -1 means no flag, which UpdateTileView hides; only values above 0 show one.
    /// </summary>
    public int targetBlock = -1;
}

[Serializable]
public class StageData
{
    /// <summary>
    /// Indexed like tiles and the editor's cells array, in row-major cell order.
    /// </summary>
    public CellData[] stages;

    public TileData[] tiles;

    public ConditionClearData[] conditionClears;

    public MapMissionType mapType;

    public int moveLimit;
    public int[] moveLimitArray;
    public int clearStar3;
    public int clearStar2;
    public int creationLimit;
    public int[] creationLimitTable;
    public int clearScore;

    public int musicNumber;

    public bool itemLimit_Hammer;
    public bool itemLimit_Shuffle;
    public bool itemLimit_AddMove;
    public bool bonusBox;

    public string memo;
    public string mapName;
    public string tutorialPrefabName;

    public MAPSIZE mapSize;
    public int mapSizeX;
    public int mapSizeY;
    /// <summary>
    /// One entry per brick, in brick index order.
    /// </summary>
    public bool[] bricks;
}

public enum ToolItemType
{
    BRICK,
    REMOVE,
    BLOCK,
    FRUIT,
    BOMB,
    REVERSE,
    TIMEBOMB,
    VINE,
    LEAVES,
    STONE,
    WOOD,
    BUSH,
    FLOOR,
    FLAG
}

public enum CellType1
{
    None,
    Fruit,
    Bomb,
    Reverse,
    TimeBomb
}

public enum CellType2
{
    None,
    Vine
}

public enum CellType3
{
    None,
    /// <summary>
    /// Leave1 equals 1, so leaf level n has value n and matches Leave1 + (subtype - 1) in Brush.
    /// </summary>
    Leave1 = 1,
    Leave2,
    Leave3,
    Leave4
}

public enum BlockType
{
    None,
    Normal,
    Stone,
    Wood,
    /// <summary>
    /// Bush1 is 4 so that the four bushes follow Wood. CellEditor adds Bush1 to map a subtype in
    /// and subtracts it to choose the sprite.
    /// </summary>
    Bush1 = 4,
    Bush2,
    Bush3,
    Bush4
}

public enum CellType
{
    None,
    Normal
}

public enum MapMissionType
{
    Score,
    ClearBlock,
    Flag
}

public enum MAPSIZE
{
    SIZE_4X4
}
