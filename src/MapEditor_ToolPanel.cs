using UnityEngine;

public class MapEditor_ToolPanel : MonoBehaviour
{
    public static MapEditor_ToolPanel Instance;

    /// <summary>
    /// The 17 editor sprites the cells show: attributes, blocks, bushes and floors.
    /// </summary>
    public Sprite[] imageAssets;

    void Awake()
    {
        Instance = this;
    }
}
