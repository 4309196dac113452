/*
 * Edits one cell of the map grid. A press on the cell, or entering it while a press is held,
 * applies the last chosen tool item to this cell's CellData and TileData and redraws its sprites
 * and labels. Each such stroke stores a before and an after snapshot in the static historyManager
 * that all cells share. Undo and redo later push those snapshots back through UpdateCell and
 * UpdateTile. Sprites are taken from MapEditor_ToolPanel.Instance.imageAssets by fixed index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class CellEditor : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Replaced with a new object in Awake and by UpdateCell on load, undo or redo. History
    /// snapshots hold copies of it, never this object.
    /// </summary>
    public CellData cellData;
    public TileData tileData;
    /// <summary>
    /// Static and shared by every cell. OnPointerDown on any cell sets it and OnPointerUp clears
    /// it, which is what lets one drag paint across many cells.
    /// </summary>
    public static bool isPointerDown;

    /// <summary>
    /// One undo history for the whole grid. MapEditor.Load clears it and MapEditor.Save marks the
    /// save point.
    /// </summary>
    public static HistoryManager historyManager = new HistoryManager();


    public Text curNum;
    public Text targetNum;
    public Text blockType;
    public Text attrValue;
    public Text attr2Value;

    /// <summary>
    /// Three overlay images: index 0 for attrType1, 1 for the vine in attrType2, and 2 for the
    /// leaves in attrType3.
    /// </summary>
    public Image[] attribute;
    public Image flag;
    public Image block;
    public Image background;

    void Awake()
    {
        // Fresh data objects are made here, so MapEditor.Start, which runs after every Awake, can
        // fill in x and y.
        cellData = new CellData();
        tileData = new TileData();

        blockType.color = Color.gray;
        blockType.enabled = false;

        attribute[0].enabled = false;
        attribute[1].enabled = false;
        attribute[2].enabled = false;

        flag.enabled = false;
        block.enabled = false;
        background.enabled = false;
        }

    /// <summary>
    /// 포인터 엔터
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Paints only while a press that began on some cell is still held; plain hovering changes
        // nothing.
        if (isPointerDown)
        {
            // The snapshot taken before Brush becomes the undo state and the one after it the redo
            // state. An entry is added even when the tool changes nothing.
            HistoryData data = new HistoryData();
            data.UndoData = new RedoData(cellData, tileData, this);

            Brush(MapEditor.isBrushTarget, MapEditor.curBrushNumber, MapEditor.curBrushCellType);

            data.RedoData = new RedoData(cellData, tileData, this);
            historyManager.Add(data);
            }
        }

    /// <summary>
    /// 포인터 클릭
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Set before brushing, so that entering neighbouring cells keeps painting during the drag.
        isPointerDown = true;

        HistoryData data = new HistoryData();
        data.UndoData = new RedoData(cellData, tileData, this);

        Brush(MapEditor.isBrushTarget, MapEditor.curBrushNumber, MapEditor.curBrushCellType);

        data.RedoData = new RedoData(cellData, tileData, this);
        historyManager.Add(data);
        }

    /// <summary>
    /// 포인터 업
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        }

    /// <summary>
    /// 브러시
    /// </summary>
    /// <param name="isBrushTarget"></param>
    /// <param name="curBrushNumber"></param>
    /// <param name="curBrushCellType"></param>
    public void Brush(bool isBrushTarget, int curBrushNumber, CellType curBrushCellType)
    {
        // Dispatches on the last chosen tool. Tools with a layer above 0 edit the cell, or the
        // tile for REMOVE on layers 5 and 6, and then redraw both views. Layer 0 tools handle only
        // FLOOR and FLAG on the tile. LEAVES maps subtype n to Leave1 + n - 1, so subtype 3 gives
        // Leave3.
        ToolItem toolItem = ToolItem.lastToolItem;
        if (toolItem != null) {
            if (toolItem.layer > 0) {
                // REMOVE clears just the layer the tool names. Layers 1 to 3 clear the attributes,
                // 4 clears the block (uid -1, empty data), 5 clears the floor, and 6 clears the
                // flag (targetBlock -1, empty data).
                if (toolItem.itemType == ToolItemType.REMOVE) {
                    if (toolItem.layer == 1)
                        cellData.attrType1 = CellType1.None;
                    else if (toolItem.layer == 2)
                        cellData.attrType2 = CellType2.None;
                    else if (toolItem.layer == 3)
                        cellData.attrType3 = CellType3.None;
                    else if (toolItem.layer == 4) {
                        cellData.blockType = BlockType.None;
                        cellData.data = string.Empty;
                        cellData.uid = -1;
                        }
                    else if (toolItem.layer == 5)
                        tileData.floor = 0;
                    else if (toolItem.layer == 6) {
                        tileData.targetBlock = -1;
                        tileData.data = string.Empty;
                        }
                    }
                else if (toolItem.itemType == ToolItemType.BLOCK) {
                    // A number block keeps its subtype as text for the label and as uid, which
                    // picks the label color; subtype 64 shows "64" in that value's color.
                    cellData.data = toolItem.itemSubType.ToString();
                    cellData.uid = toolItem.itemSubType;
                    cellData.blockType = BlockType.Normal;
                    }
                else if (toolItem.itemType == ToolItemType.FRUIT || toolItem.itemType == ToolItemType.BOMB || toolItem.itemType == ToolItemType.REVERSE || toolItem.itemType == ToolItemType.TIMEBOMB) {
                    // TIMEBOMB on a cell that already has one changes the counter: subtype 1
                    // lowers it but never below 1, and any other subtype raises it. On any other
                    // cell the counter starts at 1. A counter of 1 with subtype 1 stays at 1.
                    if (toolItem.itemType == ToolItemType.TIMEBOMB) {
                        if (cellData.attrType1 == CellType1.TimeBomb) {
                            if (toolItem.itemSubType == 1)
                                cellData.attrValue1 = Mathf.Max(cellData.attrValue1 - 1, 1);
                            else
                                cellData.attrValue1 = cellData.attrValue1 + 1;
                            }
                        else
                            cellData.attrValue1 = 1;

                        cellData.attrType1 = CellType1.TimeBomb;
                        }
                    else
                        cellData.attrType1 = CellType1.TimeBomb;

                    // The TimeBomb value set just above is replaced here for fruit, bomb and
                    // reverse, so only the TIMEBOMB tool keeps it. attrValue1 is left unchanged
                    // for these three.
                    if (toolItem.itemType == ToolItemType.FRUIT)
                        cellData.attrType1 = CellType1.Fruit;
                    else if (toolItem.itemType == ToolItemType.BOMB)
                        cellData.attrType1 = CellType1.Bomb;
                    else if (toolItem.itemType == ToolItemType.REVERSE)
                        cellData.attrType1 = CellType1.Reverse;
                    }
                else if (toolItem.itemType == ToolItemType.VINE)
                    cellData.attrType2 = CellType2.Vine;
                else if (toolItem.itemType == ToolItemType.LEAVES)
                    cellData.attrType3 = CellType3.Leave1 + (toolItem.itemSubType - 1);
                else if (toolItem.itemType == ToolItemType.STONE || toolItem.itemType == ToolItemType.WOOD || toolItem.itemType == ToolItemType.BUSH) {
                    // Stone and wood also keep the subtype in data and uid, although
                    // UpdateCellType shows no number for them.
                    cellData.data = toolItem.itemSubType.ToString();
                    cellData.uid = toolItem.itemSubType;

                    // Bush values start at Bush1, so subtype 1 gives Bush1 and subtype 3 gives
                    // Bush3; UpdateCellType subtracts Bush1 again to pick the sprite.
                    if (toolItem.itemType == ToolItemType.STONE)
                        cellData.blockType = BlockType.Stone;
                    else if (toolItem.itemType == ToolItemType.WOOD)
                        cellData.blockType = BlockType.Wood;
                    else if (toolItem.itemType == ToolItemType.BUSH)
                        cellData.blockType = BlockType.Bush1 + (toolItem.itemSubType - 1);
                    }

                // Both views are redrawn, because REMOVE on layers 5 and 6 changes the tile rather
                // than the cell.
                UpdateCellType();
                UpdateTileView();
                }
            else
            {
                // Layer 0 tools touch only the tile, so only the tile view is redrawn. Any other
                // tool type at layer 0 changes nothing but still triggers the redraw.
                if (toolItem.itemType == ToolItemType.FLOOR)
                    tileData.floor = toolItem.itemSubType;
                else if (toolItem.itemType == ToolItemType.FLAG) {
                    // The flag's target is kept both as a number, which decides visibility, and as
                    // text, which UpdateTileView prints.
                    tileData.targetBlock = toolItem.itemSubType;
                    tileData.data = toolItem.itemSubType.ToString();
                    }

                UpdateTileView();
                }
            }
        }

    /// <summary>
    /// 셀 칼라 셋
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public Color SetCellColor(int number)
    {
        // Maps a block value to its label color. 2 to 4096 in powers of two, 10001 and 10002 have
        // fixed colors; any other value, including 0 and -1, gives black.
        Color color = Color.black;
        switch (number)
        {
            case 2:
                color = new Color(43.0f / 255.0f, 83.0f / 255.0f, 113.0f / 255.0f);
                break;
            case 4:
                color = new Color(136.0f / 255.0f, 85.0f / 255.0f, 21.0f / 255.0f);
                break;
            case 8:
                color = new Color(46.0f / 255.0f, 68.0f / 255.0f, 85.0f / 255.0f);
                break;
            case 16:
                color = new Color(132.0f / 255.0f, 104.0f / 255.0f, 67.0f / 255.0f);
                break;
            case 32:
                color = new Color(18.0f / 255.0f, 58.0f / 255.0f, 88.0f / 255.0f);
                break;
            case 64:
                color = new Color(175.0f / 255.0f, 124.0f / 255.0f, 60.0f / 255.0f);
                break;
            case 128:
                color = new Color(214.0f / 255.0f, 169.0f / 255.0f, 111.0f / 255.0f);
                break;
            case 256:
                color = new Color(27.0f / 255.0f, 87.0f / 255.0f, 133.0f / 255.0f);
                break;
            case 512:
                color = new Color(207.0f / 255.0f, 129.0f / 255.0f, 31.0f / 255.0f);
                break;
            case 1024:
                color = new Color(76.0f / 255.0f, 111.0f / 255.0f, 138.0f / 255.0f);
                break;
            case 2048:
                color = new Color(163.0f / 255.0f, 56.0f / 255.0f, 77.0f / 255.0f);
                break;
            case 4096:
                color = new Color(200.0f / 255.0f, 103.0f / 255.0f, 122.0f / 255.0f);
                break;
            case 10001:
                color = new Color(123.0f / 255.0f, 63.0f / 255.0f, 75.0f / 255.0f);
                break;
            case 10002:
                color = new Color(192.0f / 255.0f, 29.0f / 255.0f, 61.0f / 255.0f);
                break;
            }

        return color;
        }

    /// <summary>
    /// 셀 타입 업데이트
    /// </summary>
    public void UpdateCellType()
    {
        // 이미지 갱신
        // cell layer
        if (cellData.blockType == BlockType.Normal) {
            // A normal block draws no sprite and shows data as text, colored by uid.
            block.enabled = false;

            curNum.text = cellData.data;
            curNum.color = SetCellColor(cellData.uid);
            }
        else if (cellData.blockType == BlockType.Stone) {
            // Stone and wood use fixed sprite slots 6 and 8 and blank the number label.
            block.enabled = true;
            block.sprite = MapEditor_ToolPanel.Instance.imageAssets[6];

            curNum.text = string.Empty;

            }
        else if (cellData.blockType == BlockType.Wood) {
            block.enabled = true;
            block.sprite = MapEditor_ToolPanel.Instance.imageAssets[8];

            curNum.text = string.Empty;
            }
        else if (cellData.blockType == BlockType.Bush1 || cellData.blockType == BlockType.Bush2 ||
            cellData.blockType == BlockType.Bush3 || cellData.blockType == BlockType.Bush4) {
            block.enabled = true;

            // The bush value is mapped back to an offset. Offset 0 uses imageAssets[1] and the
            // others use 13 plus the offset, so Bush3 gives offset 2 and imageAssets[15].
            int blockType = cellData.blockType - BlockType.Bush1;
            if (blockType == 0)
                block.sprite = MapEditor_ToolPanel.Instance.imageAssets[1];
            else
                block.sprite = MapEditor_ToolPanel.Instance.imageAssets[13 + blockType];


            curNum.text = string.Empty;
            }
        else if (cellData.blockType == BlockType.None) {
            // With no block, both the sprite and the number are hidden.
            block.enabled = false;

            curNum.text = string.Empty;
            }

        // attribute layer
        // 2번째 체크
        attribute[0].enabled = false;
        // Every overlay and both value labels are hidden first, so a cleared attribute leaves
        // nothing behind; only the matching branches below turn them back on.
        attribute[1].enabled = false;
        attribute[2].enabled = false;

        attrValue.enabled = false;
        attr2Value.enabled = false;

        if (cellData.attrType1 == CellType1.Bomb) {
            attribute[0].enabled = true;
            attribute[0].sprite = MapEditor_ToolPanel.Instance.imageAssets[4];
            }
        else if (cellData.attrType1 == CellType1.Fruit) {
            attribute[0].enabled = true;
            attribute[0].sprite = MapEditor_ToolPanel.Instance.imageAssets[0];
            }
        else if (cellData.attrType1 == CellType1.Reverse) {
            attribute[0].enabled = true;
            attribute[0].sprite = MapEditor_ToolPanel.Instance.imageAssets[5];
            }
        else if (cellData.attrType1 == CellType1.TimeBomb) {
            attribute[0].enabled = true;
            attribute[0].sprite = MapEditor_ToolPanel.Instance.imageAssets[2];
            // Only a time bomb shows its counter, attrValue1, as text.
            attrValue.text = cellData.attrValue1.ToString();
            attrValue.enabled = true;
            }

        // 3번째 체크
        if (cellData.attrType2 == CellType2.Vine) {
            attribute[1].enabled = true;
            attribute[1].sprite = MapEditor_ToolPanel.Instance.imageAssets[7];
            }

        // 4번째 체크
        if (cellData.attrType3 == CellType3.Leave1) {
            // All four leaf levels share sprite slot 3; the level appears as the text 1 to 4 in
            // attr2Value.
            attribute[2].enabled = true;
            attribute[2].sprite = MapEditor_ToolPanel.Instance.imageAssets[3];

            attr2Value.text = "1";
            attr2Value.enabled = true;

            }
        else if (cellData.attrType3 == CellType3.Leave2) {
            attribute[2].enabled = true;
            attribute[2].sprite = MapEditor_ToolPanel.Instance.imageAssets[3];

            attr2Value.text = "2";
            attr2Value.enabled = true;

            }
        else if (cellData.attrType3 == CellType3.Leave3) {
            attribute[2].enabled = true;
            attribute[2].sprite = MapEditor_ToolPanel.Instance.imageAssets[3];

            attr2Value.text = "3";
            attr2Value.enabled = true;

            }
        else if (cellData.attrType3 == CellType3.Leave4) {
            attribute[2].enabled = true;
            attribute[2].sprite = MapEditor_ToolPanel.Instance.imageAssets[3];

            attr2Value.text = "4";
            attr2Value.enabled = true;

            }
        }

    /// <summary>
    /// 타일 뷰 업데이트
    /// </summary>
    public void UpdateTileView()
    {
        // Floor n uses imageAssets[10 + n - 1], so floor 1 gives slot 10 and floor 2 gives slot
        // 11. Floor 0 hides the background.
        if (tileData.floor > 0) {
            background.enabled = true;
            background.sprite = MapEditor_ToolPanel.Instance.imageAssets[10 + tileData.floor - 1];
            }
        else
            background.enabled = false;


        // The flag and its text show only when targetBlock is above 0; both -1 and 0 hide them.
        if (tileData.targetBlock > 0) {
            flag.enabled = true;
            targetNum.text = tileData.data;
            }
        else
        {
            flag.enabled = false;
            targetNum.text = string.Empty;
            }
        }
    
    /// <summary>
    /// 셀 업데이트
    /// </summary>
    /// <param name="cell"></param>
    public void UpdateCell(CellData cell)
    {
        // Adopts the given object as the live cell data. doBrush passes a fresh copy, so later
        // brushing cannot edit the stored snapshot.
        this.cellData = cell;

        if(cellData.uid == 10001) {
            curNum.text = "Wood";
            }
        else if(cellData.uid == 10002)
        {
            curNum.text = "Stone";
            }
        else
            curNum.text = cellData.data;

        // The color is set from uid here, and UpdateCellType then redraws the block and attribute
        // layers from the new data.
        curNum.color = SetCellColor(cellData.uid);

        UpdateCellType();
        }
    
    /// <summary>
    /// 타일 업데이트
    /// </summary>
    /// <param name="tile"></param>
    public void UpdateTile(TileData tile)
    {
        this.tileData = tile;

        targetNum.text = tile.data;
        // The label object is switched on when a target exists. UpdateTileView then sets the flag
        // and its text, and clears the text when targetBlock is not above 0.
        if(tileData.targetBlock > 0)
        {
            targetNum.gameObject.SetActive(true);
            }

        UpdateTileView();
        }
    }
