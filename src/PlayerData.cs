/*
 * Keeps the player's star total, furthest open stage and per-stage records in one lazily loaded
 * instance; changes stay in memory until Save writes the whole object back as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ITEM_NAME
{
    Shuffle,
    Move,
    Hammer
}

[Serializable]
public class ScoreData
{
    public int star;
    public int score;
    public int playCount;
    public int clearCount;
    public long totalPlayTime;
    public long clearPlayTime;
    public int[] itemUseCount = new int[3];
}

/// <summary>
/// The player's progress, kept as JSON in PlayerPrefs under "PlayerData".
/// </summary>
[Serializable]
public class PlayerData
{
    static PlayerData m_Instance;

    public int totalStar;
    public int lastOpenLevel;
    public List<ScoreData> scores = new List<ScoreData>();

    public static PlayerData instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerData", "{}"));
            return m_Instance;
        }
    }

    public ScoreData GetScore(int stageNum)
    {
        // Pads with empty records so any non-negative index exists; stage 3 on an empty list adds
        // four and returns the last.
        while (scores.Count <= stageNum)
            scores.Add(new ScoreData());
        return scores[stageNum];
    }

    public void Save()
    {
        PlayerPrefs.SetString("PlayerData", JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Opens the stage after the one just cleared.
    /// </summary>
    public void UpdateLastOpenLevel()
    {
        // Max keeps replays from lowering progress: clearing stage 2 when 5 is open leaves 5.
        lastOpenLevel = Mathf.Max(lastOpenLevel, MainSceneScript.stageNum + 1);
        Save();
    }
}
