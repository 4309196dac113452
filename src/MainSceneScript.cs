using UnityEngine;

public class MainSceneScript : MonoBehaviour
{
    public static MainSceneScript Instance;
    /// <summary>Stages started since the program started.</summary>
    public static int playCount;
    public static int stageNum;

    public GameObject stageContents;
    public GameObject m_BannerSpace;

    void Awake()
    {
        Instance = this;
        UpdateAdsHeight();
    }

    /// <summary>
    /// The banner space is kept only while ads are shown.
    /// </summary>
    public void UpdateAdsHeight()
    {
        m_BannerSpace.SetActive(PlayerPrefs.GetInt("RemoveAds", 0) == 0);
    }
}
