using UnityEngine;

public enum INAPPITEM
{
    ITEM_2500,
    ITEM_7000,
    ITEM_20000,
    ITEM_50000,
    ITEM_300000,
    REMOVE_ADS
}

/// <summary>
/// Buys store items through the billing service. Only a paid purchase grants the item: the coins
/// its name says, or no more ads.
/// </summary>
public class InApp_Manager : MonoBehaviour
{
    public static InApp_Manager Instance;
    public static System.Action OnComplete;

    void Awake()
    {
        Instance = this;
    }

    public void BuyProductID(INAPPITEM item)
    {
        Billing.Purchase(item.ToString(), (paid) =>
        {
            if (!paid)
                return;
            if (item == INAPPITEM.REMOVE_ADS)
                PlayerPrefs.SetInt("RemoveAds", 1);
            else
                Data_Manager.Instance.AddCoin(int.Parse(item.ToString().Substring("ITEM_".Length)));
            if (OnComplete != null)
                OnComplete();
        });
    }
}
