using UnityEngine;
using TMPro;

/// <summary>
/// The description window of one collection cell.
/// </summary>
public class AnimalPopup : MonoBehaviour
{
    public TextMeshProUGUI m_BlockNum;
    public TextMeshProUGUI m_Count;

    public void SetCharacter(int blockNum, int idx)
    {
        gameObject.SetActive(true);
        m_BlockNum.text = blockNum.ToString();
        m_Count.text = Data_Manager.Instance.m_GetNumCell[idx].ToString();
    }
}
