/*
 * Displays one day in the daily reward list. SetItem fills the title, coin amount and box style,
 * giving today's cell the today box and both effects, and marking the next day. Double, when the
 * cell is active, bursts particles, punch-scales the gold text and then pulses it, showing twice
 * the stored amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class UIDailyItem : MonoBehaviour
{
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI gold;
    public UnityEngine.UI.Image boxToday;
    public UnityEngine.UI.Image boxNormal;
    public UnityEngine.UI.Image tomorrowMark;
    public GameObject effect1;
    public GameObject effect2;

    /// <summary>
    /// Kept by SetItem so Double can show coin * 2; for example, 50 becomes 100.
    /// </summary>
    int myCoin;

    void Start()
    {

    }

    public void Close()
    {
        effect1.SetActive(false);
        effect2.SetActive(false);
    }

    public void Double()
    {
        if(gameObject.activeInHierarchy)
        {
            Data_Manager.Instance.m_Particle_Manager.PlayEffect(PARTICLEEFFECT.STARGOLDBONUS, gold.transform.position, Quaternion.identity, BlockCreate_Manager.m_EffectRoot, false);

            // Punches to three times the size over 1 second, then loops a ping-pong scale toward
            // 1.3.
            LeanTween.scale(gold.gameObject, new Vector3(3f, 3f, 1f), 1f).setEasePunch().setOnComplete(()=>
            {
                LeanTween.scale(gold.gameObject, new Vector3(1.3f, 1.3f, 1f), 0.2f).setLoopPingPong();
            });

            gold.text = "<color=#FFD940FF>" + myCoin * 2 + "</color>";            
        }
    }

    public void SetItem(int day, int coin, bool today, bool tomorrow)
    {
        myCoin = coin;
        // The day number is formatted into the DAILY_05 translation. Today's cell replaces this
        // title with DAILY_06.
        title.text = string.Format(LeanLocalization.GetTranslation("DAILY_05").Text, day);
        gold.text = coin.ToString();
        
        if(today)
        {
            title.text = LeanLocalization.GetTranslation("DAILY_06").Text;
            boxToday.enabled = true;
            boxNormal.enabled = false;
            
            effect1.SetActive(true);
            effect2.SetActive(true);
        }
        else
        {
            boxToday.enabled = false;
            boxNormal.enabled = true;

            effect1.SetActive(false);
            effect2.SetActive(false);
        }

        if(tomorrow)
        {
            tomorrowMark.gameObject.SetActive(true);
        }
        else
        {
            tomorrowMark.gameObject.SetActive(false);
        }
    }
}
