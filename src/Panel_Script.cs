using UnityEngine;
using UnityEngine.UI;

public enum DRAG_DIRECTION
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}

/// <summary>
/// One numbered block on the board.
/// </summary>
public class Panel_Script : MonoBehaviour
{
    public int m_BlockNum;
    public int m_X;
    public int m_Y;
    public DRAG_DIRECTION m_Direction;

    public SetTmpText m_NumText;
    public Animator m_Animator;
    public Image m_Face;
    public Sprite m_SmileFace;

    /// <summary>
    /// Places the block at row x, column y, arriving from direction.
    /// </summary>
    public void SetPos(int x, int y, DRAG_DIRECTION direction)
    {
        m_X = x;
        m_Y = y;
        m_Direction = direction;
    }

    public void UpgradeBlock(bool playAnimation)
    {
        m_NumText.SetText(m_BlockNum.ToString());
        if (playAnimation)
            m_Animator.SetTrigger("upgrade");
    }

    public void StopAnimation()
    {
        m_Animator.enabled = false;
    }

    public void SetEmotionSmile()
    {
        m_Face.sprite = m_SmileFace;
    }
}
