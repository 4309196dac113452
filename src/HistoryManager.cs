/*
 * Keeps a linear undo/redo history of cell edits. pointer indexes the last applied entry, or -1
 * when none is applied. Add drops every entry after pointer before appending, so a new edit made
 * after undoing discards the redo entries. Undo restores an entry's before snapshot and steps
 * back; Redo steps forward and restores the after snapshot. Each snapshot is a RedoData that
 * rewrites its own cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryManager
{
    public List<HistoryData> history = new List<HistoryData>();
    public int pointer = -1;
    /// <summary>
    /// Holds the pointer value at the last save; Clear resets it to -1.
    /// </summary>
    public int savePointer = -1;
    
    /// <summary>
    /// Mirrors history.Count and is kept in step by Add and Clear.
    /// </summary>
    int count;

    public void Clear()
    {
        pointer = -1;
        savePointer = -1;
        count = 0;
        history.Clear();
    }

    public void SetSave()
    {
        this.savePointer = pointer;
    }

    public void Add(HistoryData historyData)
    {
        // With 5 entries and pointer 2 after two undos, entries 3 and 4 are removed and count
        // drops to 3. The new entry then lands at index 3 with pointer 3.
        if (count > pointer + 1)
        {
            history.RemoveRange(pointer + 1, count - (pointer + 1));

            Debug.Log(string.Format("remove : {0},{1}", pointer + 1, count - (pointer + 1)));
            count -= count - (pointer + 1);
        }
        count ++;
        pointer ++;
        history.Add(historyData);
    }

    void PrintDebug()
    {
        string txt = string.Empty;

        foreach (var data in history)
        {
            txt += string.Format("({0},{1})\t", data.UndoData.cellData.data, data.RedoData.cellData.data);
        }

        Debug.Log(txt);

        Debug.Log(pointer);
    }

    public void Undo()
    {
        // At -1 every applied entry has already been undone.
        if (pointer == -1)
            return;

        // Applies the before state of the current entry, so the cell gets back what it held before
        // that stroke.
        history[pointer].UndoData.doBrush();

        pointer--;
    }

    public void Redo()
    {
        // Nothing to redo when pointer sits on the last entry. The pointer advances first, because
        // the entry after it is the one undone most recently.
        if (pointer + 1 == count)
            return;

        pointer++;

        history[pointer].RedoData.doBrush();
    }

}

public class HistoryData
{
    public RedoData UndoData;
    public RedoData RedoData;

    public HistoryData() { }

    public HistoryData(RedoData undo, RedoData redo)
    {
        UndoData = undo;
        this.RedoData = redo;
    }
}

public class RedoData
{
    public CellData cellData;
    public TileData tileData;
    public CellEditor target;

    public RedoData(CellData cell, TileData tile, CellEditor editor)
    {
        target = editor;
        // The fields are copied so that later edits to the live cell leave the snapshot unchanged.
        cellData = Copy(cell);
        tileData = Copy(tile);
    }

    /// <summary>
    /// Copies field by field; the string data is shared, which strings allow because they are
    /// immutable.
    /// </summary>
    static CellData Copy(CellData cell)
    {
        return new CellData()
        {
            x = cell.x,
            y = cell.y,
            data = cell.data,
            blockType = cell.blockType,
            uid = cell.uid,
            tileType = cell.tileType,
            attrType1 = cell.attrType1,
            attrType2 = cell.attrType2,
            attrType3 = cell.attrType3,
            attr1 = cell.attr1,
            attr2 = cell.attr2,
            attr3 = cell.attr3,
            attrValue1 = cell.attrValue1,
            attrValue2 = cell.attrValue2,
            attrValue3 = cell.attrValue3,
        };
    }

    static TileData Copy(TileData tile)
    {
        return new TileData()
        {
            x = tile.x,
            y = tile.y,
            data = tile.data,
            floor = tile.floor,
            targetBlock = tile.targetBlock
        };
    }

    public void doBrush()
    {
        // The target gets fresh copies, so editing that cell later cannot alter this snapshot, and
        // the same entry can be replayed again.
        target.UpdateCell(Copy(cellData));
        target.UpdateTile(Copy(tileData));
    }
}
