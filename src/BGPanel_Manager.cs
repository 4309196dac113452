using UnityEngine;

/// <summary>
/// Makes the 4 by 4 board tiles, row by row from the top left, since the engine can't serialize a
/// two-dimensional array.
/// </summary>
public class BGPanel_Manager : MonoBehaviour
{
    public GameObject m_BG_Prefab;
    public float m_Spacing = 1.2f;

    public GameObject[,] m_BG_List = new GameObject[4, 4];

    void Awake()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Vector3 pos = new Vector3((j - 1.5f) * m_Spacing, (1.5f - i) * m_Spacing, 0f);
                m_BG_List[i, j] = Instantiate(m_BG_Prefab, pos, Quaternion.identity, transform);
            }
        }
    }
}
