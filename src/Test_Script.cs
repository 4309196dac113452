/*
 * Rebuilds the board as a ladder of blocks for testing. SetBlock reads a target value from the
 * clicked object's name and destroys every panel in the manager's list. It then fills the 4x4 grid
 * row by row with values 1, 2, 4, 8 and so on, stopping once the next value would reach the
 * target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test_Script : MonoBehaviour {

    public BlockCreate_Manager m_BG_Creater_Manager;
    public BGPanel_Manager m_BGPanel_Manager;
    public GameObject m_Panel_Prefab;
    public GameObject m_Root;

	// Use this for initialization
	void Start () {
		
	}
	
    public void SetBlock(GameObject Object)
    {
        // int.Parse throws a FormatException when the name is not an integer.
        int NumBlock = int.Parse(Object.transform.name);

        // The count is captured first because the list shrinks as index 0 is removed on each pass.
        int listSize = m_BG_Creater_Manager.m_Panel_List.Count;

        for(int i=0; i<listSize; i++)
        {
            GameObject des = m_BG_Creater_Manager.m_Panel_List[0].gameObject;
            m_BG_Creater_Manager.m_Panel_List.Remove(m_BG_Creater_Manager.m_Panel_List[0]);
            Destroy(des);
        }

        int m_BlockNum  = 1;
        for(int i=0; i<4; i++)
        {
            for(int j=0; j<4; j++)
            {
                Vector3 pos = m_BGPanel_Manager.m_BG_List[i,j].transform.position;
                // Each new panel sits 0.15 units above its background tile.
                pos = new Vector3(pos.x, pos.y + 0.15f, pos.z);
                GameObject PanelObject = Instantiate(m_Panel_Prefab, pos,Quaternion.identity, m_Root.transform);
                Panel_Script panelScript = PanelObject.GetComponent<Panel_Script>();

                panelScript.SetPos(i,j, DRAG_DIRECTION.DOWN);
                panelScript.m_BlockNum = m_BlockNum;
                panelScript.UpgradeBlock(false);
                m_BlockNum = m_BlockNum * 2;
                m_BG_Creater_Manager.m_Panel_Array[i,j] = panelScript;
                m_BG_Creater_Manager.m_Panel_List.Add(panelScript);
                // A target of 16 places 1, 2, 4 and 8 and then stops. Setting i and j to 10 also
                // ends the outer loop.
                if(m_BlockNum >= NumBlock)
                {
                    i = 10;
                    j = 10;
                    break;
                }
            }
        }
    }
}
