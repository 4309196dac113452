using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tool button of the editor. layer tells the cells what the tool edits: 1 to 3 the attribute
/// slots, 4 the block, 0 only the tile (floor, flag) or nothing (brick). For REMOVE it picks what
/// is cleared: 1 to 3 the attribute slots, 4 the block, 5 the floor, 6 the flag.
/// </summary>
public class ToolItem : MonoBehaviour
{
    public static ToolItem lastToolItem;

    public ToolItemType itemType;
    public int itemSubType;
    public int layer;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            lastToolItem = this;
        });
    }
}
