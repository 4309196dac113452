/*
 * Shows collection stats: the high score and, for each of the twelve cells, whether it has been
 * obtained and how complete it is. Start connects each cell's click to Cell_Click with its index.
 * Cell_Click switches the menu state and opens the description popup with that index's block
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatsPopup : MonoBehaviour {
    
    public GameObject m_DescWindow;
    public AnimalPopup m_DescScript;
    public TextMeshProUGUI m_HighScore_Label;
    public UICharacter[] CellObjects;
    public GameObject[] CellCountObjects;
    public TextMeshProUGUI[] CellCountTexts;
    public TextMeshProUGUI m_Score;
    public Transform Cell_Parent;

    // Use this for initialization
	void Start () 
    {
        for(int i=0; i<12; i++)
        {
            // Copies the index, because a for-loop variable is shared by every lambda and each
            // handler would otherwise see 12.
            int idx = i;
            CellObjects[i].OnClick = ()=>
            {
                Cell_Click(idx);
            };            
        }
	}

    void CellOnOff(int num, bool flag)
    {
        CellObjects[num].SetActive(flag);
        CellCountObjects[num].SetActive(flag);
    }

    void OnEnable()
    {
        // Opening the stats popup clears the first-cell flag.
        PlayerPrefs.SetInt("ExistFirstGetCell", 0);
        m_HighScore_Label.text = PlayerPrefs.GetInt("HighScore", 0) + string.Empty;

        for(int i=0;i<12;i++)
        {
            if(Data_Manager.Instance.m_GetNumCell[i] == 0)
            {
                CellOnOff(i, false);
            }
            else
            {
                CellOnOff(i, true);
                // The percentage is the number obtained over the table count, capped at 100 and
                // truncated: 3 of 8 gives 37.5, shown as "37%". The float cast avoids integer
                // division.
                float rate = (float)Data_Manager.Instance.m_GetNumCell[i] / Data_Manager.Instance.gamedata.hiddenCellTable[i] * 100.0f;
                rate = Mathf.Min(rate, 100);
                CellCountTexts[i].text = (int)rate + "%";                
            }
        }
    }

	public void Cell_Click(int idx)
	{
        Data_Manager.Instance.state = MENU_STATE.STATS_DESC;
        m_DescScript.SetCharacter(returnBlockNum(idx), idx);
        Data_Manager.Instance.Play_SFX(SFX.BUTTON_SOUND);
    }

    /// <summary>
    /// Maps index n to 2^(n+1), so 0 gives 2 and 11 gives 4096. Any other index returns 0.
    /// </summary>
    int returnBlockNum(int num)
    {
        int cur = 0;
        switch(num)
        {
            case 0: cur=2; break;
            case 1: cur=4; break;
            case 2: cur=8; break;
            case 3: cur=16; break;
            case 4: cur=32; break;
            case 5: cur=64; break;
            case 6: cur=128; break;
            case 7: cur=256; break;
            case 8: cur=512; break;
            case 9: cur=1024; break;
            case 10: cur=2048; break;
            case 11: cur=4096; break;
        }

        return  cur;
    }
}
