/*
 * Tracks one clear-condition row, a dropdown of block values and a count field, as they change. On
 * request it turns them into a ConditionClearData, or null when the row is incomplete, for
 * MapEditor.Save.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class ConditionClear : MonoBehaviour 
{
    public Dropdown dropdown;
    public InputField count;

    Dropdown.OptionData lastoption;
    int lastCount = 0;

	void Awake () 
	{
        // Empty or non-numeric text counts as 0, which makes GetClearData return null.
        count.onValueChanged.AddListener((strCnt) =>
        {
            int cnt;
            if (int.TryParse(strCnt, out cnt))
            {
                lastCount = cnt;
            }
            else
            {
                lastCount = 0;
            }
        }
        );
        dropdown.onValueChanged.AddListener((idx) =>
        {
            lastoption = dropdown.options[idx];
        }
        );

        lastCount = 0;
        // Defaults match an untouched row: the first option and a count of 0.
        lastoption = dropdown.options[0];

    }

    public ConditionClearData GetClearData
    {
        get
        {
            ConditionClearData data = new ConditionClearData();
            int result = 0;
            // A row counts only with a positive count and an option text that parses to 1 through
            // 4096. Option "64" with count 5 gives blockID 64 and count 5.
            if (lastCount > 0 && int.TryParse(lastoption.text, out result) && result > 0 && result <= 4096)
            {
                data.blockID = result;
                data.count = lastCount;
                return data;
            }
            else
            {
                return null;
            }
        }
    }
}

[Serializable]
public class ConditionClearData
{
    public int blockID;
    public int count;
    public int clearCount;
}
