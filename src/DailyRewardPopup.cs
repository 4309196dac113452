/*
 * Grants one day of a repeating seven-day reward each time the popup is enabled, and marks today
 * and tomorrow on the items. The day counter lives in PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows the seven days of rewards and grants today's coins when it opens; a rewarded ad doubles
/// them once.
/// </summary>
public class DailyRewardPopup : MonoBehaviour
{
    public UIDailyItem[] m_Items;
    public GameObject m_DoubleButton;

    int m_Day;
    int m_Coin;

    void OnEnable()
    {
        int[] rewards = Data_Manager.Instance.gamedata.dailyRewardTable;
        // With seven items, a stored 9 gives day 2; since day + 1 is saved below, the cycle wraps
        // after day 6, which has no item marked as tomorrow.
        m_Day = PlayerPrefs.GetInt("DailyRewardDay", 0) % m_Items.Length;
        for (int i = 0; i < m_Items.Length; i++)
            m_Items[i].SetItem(i + 1, rewards[i], i == m_Day, i == m_Day + 1);

        m_Coin = rewards[m_Day];
        Data_Manager.Instance.AddCoin(m_Coin);
        PlayerPrefs.SetString("DailyRewardDate", DateTime.Now.ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("DailyRewardDay", m_Day + 1);
        m_DoubleButton.SetActive(true);
    }

    public void Double()
    {
        // The button is hidden first so it can't start a second ad; the callback adds the same
        // coins again.
        m_DoubleButton.SetActive(false);
        Ads_Manager.Instance().ShowRewardedAd(() =>
        {
            Data_Manager.Instance.AddCoin(m_Coin);
            m_Items[m_Day].Double();
        });
    }

    public void Close()
    {
        foreach (UIDailyItem item in m_Items)
            item.Close();
        gameObject.SetActive(false);
    }
}
