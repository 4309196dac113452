using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The result buttons' scene changes; afterAd is true when they run from an interstitial's close.
/// </summary>
public class Button_Manager : MonoBehaviour
{
    public void Button_MainMenu(bool afterAd = false)
    {
        SceneManager.LoadScene("Main");
    }

    public void Button_Next(bool afterAd = false)
    {
        MainSceneScript.stageNum++;
        SceneManager.LoadScene("Game");
    }

    public void Button_Retry(bool afterAd = false)
    {
        SceneManager.LoadScene("Game");
    }
}
