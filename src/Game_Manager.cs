/*
 * Loads the current stage, resets the stage state in Data_Manager, and counts the play in the
 * saved and session totals.
 */
using UnityEngine;

/// <summary>
/// Starts the stage MainSceneScript.stageNum and counts the moves made in it.
/// </summary>
public class Game_Manager : MonoBehaviour
{
    public int m_MoveCount;

    void Start()
    {
        Data_Manager data = Data_Manager.Instance;
        // Stage files are numbered from 1: stageNum 0 loads "Stage/1".
        data.m_StageData = JsonUtility.FromJson<StageData>(Resources.Load<TextAsset>("Stage/" + (MainSceneScript.stageNum + 1)).text);
        data.stageStartTime = Time.time;
        data.m_Score = 0;
        data.m_Continue_Count = 0;
        data.isResultEnd = false;
        data.state = MENU_STATE.GAME;
        m_MoveCount = 0;

        PlayerData.instance.GetScore(MainSceneScript.stageNum).playCount++;
        PlayerData.instance.Save();
        MainSceneScript.playCount++;
        PlayerPrefs.SetInt("TotalPlayTime", PlayerPrefs.GetInt("TotalPlayTime", 0) + 1);
    }

    public int GetLeftMove()
    {
        // With a moveLimit of 30 and 12 moves made, this returns 18.
        return Data_Manager.Instance.m_StageData.moveLimit - m_MoveCount;
    }
}
