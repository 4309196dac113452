using UnityEngine;

/// <summary>
/// Asks for a rating. Either answer closes it and runs onComplete.
/// </summary>
public class RatePopup : MonoBehaviour
{
    public System.Action<bool> onComplete;

    public void Rate()
    {
        PlayerPrefs.SetInt("RateComplete", 1);
        Application.OpenURL("market://details?id=" + Application.identifier);
        Close();
    }

    public void Later()
    {
        PlayerPrefs.SetInt("RateIgnore", PlayerPrefs.GetInt("RateIgnore", 0) + 1);
        Close();
    }

    void Close()
    {
        gameObject.SetActive(false);
        if (onComplete != null)
            onComplete(false);
    }
}
