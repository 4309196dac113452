using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks on the 4 by 4 board, as a list and by position.
/// </summary>
public class BlockCreate_Manager : MonoBehaviour
{
    /// <summary>The parent of the board's effects.</summary>
    public static Transform m_EffectRoot;

    public List<Panel_Script> m_Panel_List = new List<Panel_Script>();
    public Panel_Script[,] m_Panel_Array = new Panel_Script[4, 4];

    void Awake()
    {
        m_EffectRoot = transform;
    }
}
