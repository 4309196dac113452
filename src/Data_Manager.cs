using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public enum MENU_STATE
{
    MAIN,
    GAME,
    RESULT,
    STATS_DESC
}

public enum SFX
{
    NONE,
    BUTTON_SOUND,
    COIN_SOUND,
    RESULT_SOUND,
    GIFT_SOUND
}

[Serializable]
public class GameSetting
{
    public string key;
    public int value;
}

/// <summary>
/// Resources/GameData.json: the collection target of each cell, the seven daily rewards and the
/// game settings.
/// </summary>
[Serializable]
public class GameData
{
    public int[] hiddenCellTable;
    public int[] dailyRewardTable;
    public GameSetting[] settings;
}

/// <summary>
/// One per scene: the game data, the saved coins and options, the current stage's state and the
/// scene's managers.
/// </summary>
public class Data_Manager : MonoBehaviour
{
    /// <summary>Index of the last shipped stage (Resources/Stage/2.json).</summary>
    public const int MAX_STAGE = 1;

    public static Data_Manager Instance;
    public static bool isSceneLoading;

    public GameData gamedata;
    public Dictionary<string, int> gameSettingDict = new Dictionary<string, int>();
    public int[] m_GetNumCell = new int[12];
    public bool isSFXOn;
    public int m_Coin;

    public MENU_STATE state;
    public StageData m_StageData;
    public int stageLevel;
    public float stageStartTime;
    public int m_Score;
    public int m_Continue_Count;
    public bool isResultEnd;
    public bool isLoadGameResultOn;

    public Game_Manager m_Game_Manager;
    public Button_Manager m_Button_Manager;
    public Sound_Manager m_Sound_Manager;
    public BlockCreate_Manager m_BlockCreate_Manager;
    public Particle_Manager m_Particle_Manager;
    public DailyRewardPopup m_DailyRewardPopup;

    public TextMeshProUGUI m_Coin_Label;
    public AudioSource m_SFX_Source;
    /// <summary>One clip per SFX, in the enum's order.</summary>
    public AudioClip[] m_SFX_Clips;

    void Awake()
    {
        Instance = this;
        isSceneLoading = false;

        gamedata = JsonUtility.FromJson<GameData>(Resources.Load<TextAsset>("GameData").text);
        foreach (GameSetting setting in gamedata.settings)
            gameSettingDict[setting.key] = setting.value;

        m_Coin = PlayerPrefs.GetInt("Coin", 0);
        isSFXOn = PlayerPrefs.GetInt("SFX", 1) == 1;
        for (int i = 0; i < m_GetNumCell.Length; i++)
            m_GetNumCell[i] = PlayerPrefs.GetInt("GetNumCell" + i, 0);
        m_Coin_Label.text = m_Coin.ToString();
    }

    public void AddCoin(int amount)
    {
        m_Coin += amount;
        PlayerPrefs.SetInt("Coin", m_Coin);
        m_Coin_Label.text = m_Coin.ToString();
    }

    /// <summary>
    /// Plays count coin effects at the coin label and the coin sound, then adds the amount.
    /// </summary>
    public void GetCoinMainScreen(int amount, int count)
    {
        for (int i = 0; i < count; i++)
            m_Particle_Manager.PlayEffect(PARTICLEEFFECT.COIN, m_Coin_Label.transform.position, Quaternion.identity, m_Coin_Label.transform, true);
        Play_SFX(SFX.COIN_SOUND);
        AddCoin(amount);
    }

    public void Play_SFX(SFX sfx)
    {
        if (isSFXOn && sfx != SFX.NONE)
            m_SFX_Source.PlayOneShot(m_SFX_Clips[(int)sfx]);
    }

    public void Play_SFX(SFXPlayData data)
    {
        Play_SFX(data.sfx);
    }

    /// <summary>
    /// Opens the daily reward popup when today's reward has not been taken yet.
    /// </summary>
    public void CheckDailyReward()
    {
        if (PlayerPrefs.GetString("DailyRewardDate", string.Empty) != DateTime.Now.ToString("yyyyMMdd"))
            m_DailyRewardPopup.gameObject.SetActive(true);
    }

    public static void GA_Event_UseItem(string item, int count, int playCount)
    {
        Analytics.LogEvent("UseItem", item, count, playCount);
    }

    public static void GA_Event_PlayTime(long totalPlayTime)
    {
        Analytics.LogEvent("PlayTime", totalPlayTime);
    }

    public static void GA_Event_ClearTime(long clearTime, int clearCount)
    {
        Analytics.LogEvent("ClearTime", clearTime, clearCount);
    }

    public static void GA_Event_Clear(int star, int score, int leftMove)
    {
        Analytics.LogEvent("Clear", MainSceneScript.stageNum + 1, star, score, leftMove);
    }

    public static void GA_Event_Continue()
    {
        Analytics.LogEvent("Continue", Instance.m_Continue_Count);
    }

    public static void FBLog(string eventName)
    {
        Analytics.LogEvent(eventName);
    }
}
