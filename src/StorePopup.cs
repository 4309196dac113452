/*
 * Starts in-app purchases and reacts when they complete. Each purchase method sets the static
 * InApp_Manager.OnComplete to its completion handler and then requests the product. OnDisable
 * resets OnComplete to null. The Remove Ads button is shown only while the RemoveAds pref is 0.
 */
using UnityEngine;
using TMPro;

public class StorePopup : MonoBehaviour
{
    public GameObject removeBtn;

    void OnDisable()
    {
        InApp_Manager.OnComplete = null;
    }

    void OnEnable() 
    {
        Data_Manager.FBLog("OpenPopup_Shop");
        UpdateBtn();
    }

    public void UpdateBtn()
    {
        removeBtn.SetActive(PlayerPrefs.GetInt("RemoveAds", 0) == 0);
    }
    
    /// <summary>
    /// When stage contents are visible, GetCoinMainScreen is used; otherwise a coin sound plays
    /// with AddCoin(0). Both branches then close the popup.
    /// </summary>
    public void OnComplete()
    {
        if(MainSceneScript.Instance.stageContents.activeInHierarchy)
        {
            Data_Manager.Instance.GetCoinMainScreen(0, 10);
        }
        else
        {
            Data_Manager.Instance.Play_SFX(SFX.COIN_SOUND);
            Data_Manager.Instance.AddCoin(0);
        }

        PopupHelper.Close();
    }

    /// <summary>
    /// Refreshes the button and the ad-dependent layout height before closing.
    /// </summary>
    public void OnCompleteRemoveAd()
    {
        UpdateBtn();
        MainSceneScript.Instance.UpdateAdsHeight();
        PopupHelper.Close();
    }

    public void Purchase2500()
    {
        InApp_Manager.OnComplete = OnComplete;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.ITEM_2500);
    }    

    public void Purchase7000()
    {
        InApp_Manager.OnComplete = OnComplete;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.ITEM_7000);
    }

    public void Purchase20000()
    {
        InApp_Manager.OnComplete = OnComplete;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.ITEM_20000);
    }

    public void Purchase50000()
    {
        InApp_Manager.OnComplete = OnComplete;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.ITEM_50000);
    }

    public void Purchase300000()
    {
        InApp_Manager.OnComplete = OnComplete;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.ITEM_300000);
    }

    public void RemoveAds()
    {
        InApp_Manager.OnComplete = OnCompleteRemoveAd;
        InApp_Manager.Instance.BuyProductID(INAPPITEM.REMOVE_ADS);
    }    
}
