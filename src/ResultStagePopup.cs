/*
 * Runs the stage-clear result popup. On enable it adds play time, counts and analytics to the
 * current stage's score record, rates the score at one to three stars against the stage
 * thresholds, and starts the score tween, the music pause and the clear animation. ClearAnimation
 * saves the best star and score, credits gold for every tenth-star milestone crossed, then
 * animates each new star flying to the total counter, with its milestone coin animation.
 * MoveReward lays out a nine-slot strip of milestone icons around the current total. The three
 * Goto handlers share a scene-loading guard and may open the rating window or an interstitial ad
 * before passing control to the button manager.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using Spine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultStagePopup : MonoBehaviour
{
    public TMPro.TextMeshProUGUI m_score;
    public TMPro.TextMeshProUGUI m_stage;
    public TMPro.TextMeshProUGUI m_gold;
    public TMPro.TextMeshProUGUI m_totalstar;
    public TMPro.TextMeshProUGUI m_debugMoveLeft;

    public UnityEngine.UI.Image[] m_star;
    public UnityEngine.UI.Button nextBtn;

    public RatePopup m_Rate_Window;

    public Sound_Manager m_Sound_Manager;

    public Animator clearStarAnim1;
    public Animator clearStarAnim2;
    public Animator clearStarAnim3;
    public Animator bonusStarAnim;
    public Animator[] moveStarAnim;

    public Animator rewardCoin200Anim;
    public Animator rewardCoin1000Anim;

    public Image[] moveStar;
    public Image mainStar;
    public starFxController starController;    
    public GameObject[] rewardIcons;
    public Image[] rewardStars;
    public Sprite sprReward200;
    public Sprite sprReward1000;

    public GameObject dailyButton;
    public GameObject effectStar;
    public GameObject effectColorPaper;

    /// <summary>
    /// The popup's own Animator. ClearAnimation waits for its layer 0 to reach the "End" state
    /// before it plays any star animation.
    /// </summary>
    private Animator thisAnimator;

    /// <summary>
    /// Set in OnEnable on every tenth clear. ShowRating clears it when it opens the window, so the
    /// window appears at most once per enable.
    /// </summary>
    private bool isShowRatingWindow = false;

    /// <summary>
    /// Every tenth total star is a milestone. It pays rewardGold_10, or rewardGold_50 when the
    /// count is also a multiple of 50.
    /// </summary>
    private int starInterval = 10;
    /// <summary>
    /// Total star count captured before ClearAnimation adds the new stars. It is the base for the
    /// milestone loop, the counter label steps and the reward strip.
    /// </summary>
    private int oldTotalStar = 0;
    /// <summary>
    /// Coins shown in the gold label for this result. It starts at 0, gains 10 on a first clear,
    /// and grows by each milestone payout in RewardStar.
    /// </summary>
    private int getCoins = 0;

    private int rewardGold_10;
    private int rewardGold_50;

    void Awake()
    {
        thisAnimator = GetComponent<Animator>();

        // Milestone payouts come from game settings and are read once per component lifetime, not
        // on each enable.
        rewardGold_10 = Data_Manager.Instance.gameSettingDict["GOLD_STAR_10"];
        rewardGold_50 = Data_Manager.Instance.gameSettingDict["GOLD_STAR_50"];
    }

    void OnEnable()
    {
        // Used only in the debug label; a stageLevel outside 0 to 2 leaves it empty.
        string stageLevel = string.Empty;
        if(Data_Manager.Instance.stageLevel == 0) // hard
        {
            stageLevel = "HARD";
        }
        else if(Data_Manager.Instance.stageLevel == 1) // normal
        {
            stageLevel = "NORMAL";
        }
        else if(Data_Manager.Instance.stageLevel == 2) // easy
        {
            stageLevel = "EASY";
        }

        ScoreData scoreData = PlayerData.instance.GetScore(MainSceneScript.stageNum);
        // Elapsed seconds since the stage started, truncated by the cast (83.7 becomes 83), are
        // added to both the total and the clear play time.
        long curPlayTime = (long)(Time.time - Data_Manager.Instance.stageStartTime);
        scoreData.totalPlayTime += curPlayTime;
        scoreData.clearPlayTime += curPlayTime;
        scoreData.clearCount++;
        Data_Manager.GA_Event_UseItem("Shuffle", scoreData.itemUseCount[(int)ITEM_NAME.Shuffle], scoreData.playCount);
        Data_Manager.GA_Event_UseItem("Move", scoreData.itemUseCount[(int)ITEM_NAME.Move], scoreData.playCount);
        Data_Manager.GA_Event_UseItem("Hammer", scoreData.itemUseCount[(int)ITEM_NAME.Hammer], scoreData.playCount);
        Data_Manager.GA_Event_PlayTime(scoreData.totalPlayTime);
        Data_Manager.GA_Event_ClearTime(curPlayTime, scoreData.clearCount);

        int leftMove = Data_Manager.Instance.m_Game_Manager.GetLeftMove();
        int continueCount = Data_Manager.Instance.m_Continue_Count;
        m_debugMoveLeft.text = "남은이동수 : " + leftMove.ToString() + " : " + stageLevel;

        // Starts at 1, so a score below clearScore still rates one star. Thresholds are checked
        // from the highest down: a score of 5000 with clearStar2 = 4000 and clearStar3 = 6000
        // gives 2.
        int star = 1;        

        if(Data_Manager.Instance.m_StageData.clearStar3 <= Data_Manager.Instance.m_Score)
        {
            star = 3;
        }
        else if(Data_Manager.Instance.m_StageData.clearStar2 <= Data_Manager.Instance.m_Score)
        {
            star = 2;
        }
        else if(Data_Manager.Instance.m_StageData.clearScore <= Data_Manager.Instance.m_Score)
        {
            star = 1;
        }

        Data_Manager.GA_Event_Clear(star, Data_Manager.Instance.m_Score, leftMove);
        Data_Manager.GA_Event_Continue();
        
        // Taken before StartCoroutine(ClearAnimation) below, whose code up to its first yield
        // raises totalStar. This value and the label therefore show the previous total.
        oldTotalStar = PlayerData.instance.totalStar;
        isShowRatingWindow = false;
        m_totalstar.text = "x " + PlayerData.instance.totalStar;
        MoveReward(0);

        // On the last stage there is no next stage, so the Next button is disabled.
        if(MainSceneScript.stageNum == Data_Manager.MAX_STAGE)
            nextBtn.interactable = false;
        
        PlayerPrefs.SetInt("BeatChangeGuideCount", PlayerPrefs.GetInt("BeatChangeGuideCount", 0) + 1);

        int stageClear = PlayerPrefs.GetInt("StageClear", 0);
        // The pre-increment stores the new clear count, and that same value feeds the rating check
        // below.
        PlayerPrefs.SetInt("StageClear", ++stageClear);

        Data_Manager.Instance.Play_SFX(SFX.RESULT_SOUND);
        Data_Manager.Instance.state = MENU_STATE.RESULT;

        // Counts the score label from 0 up to the final score over 2.5 seconds, showing the
        // truncated integer on each update.
        LeanTween.value(0f, Data_Manager.Instance.m_Score, 2.5f)
        .setEase(LeanTweenType.easeInOutQuad)
        .setOnUpdate((float x) => 
        {
            m_score.text = ((int)x).ToString();
        });

        getCoins = 0;
        m_gold.text = string.Empty + getCoins;
        
        if(!Data_Manager.Instance.isLoadGameResultOn)
        {
            Data_Manager.Instance.AddCoin(getCoins);
        }        
        
        // Stage numbers are shown 1-based.
        m_stage.text = LeanLocalization.GetTranslation("COMMON_04").Text + " " + (MainSceneScript.stageNum + 1);

        // These two coroutines run at the same time.
        StartCoroutine(StopMusic());
        StartCoroutine(ClearAnimation(star));
        
        // The rating window is queued on clears 10, 20, 30 and so on, unless the player has rated
        // or has ignored it three or more times.
        if(stageClear % 10 == 0 && PlayerPrefs.GetInt("RateComplete", 0) == 0 && PlayerPrefs.GetInt("RateIgnore", 0) < 3 && stageClear > 0)
        {
            isShowRatingWindow = true;
        }

        Native_Manager.Instance.ReportBestStage(MainSceneScript.stageNum + 1);

        dailyButton.SetActive(false);
    }

    /// <summary>
    /// Pauses sound, then after 0.5 seconds stops every board panel's animation and sets it
    /// smiling, and after another 0.5 seconds resumes sound.
    /// </summary>
    IEnumerator StopMusic()
    {
        m_Sound_Manager.SetStop(true);
        yield return new WaitForSeconds(0.5f);
        int pcount = Data_Manager.Instance.m_BlockCreate_Manager.m_Panel_List.Count;
        for(int i = 0; i < pcount; i++)
        {
            Data_Manager.Instance.m_BlockCreate_Manager.m_Panel_List[i].StopAnimation();
            Data_Manager.Instance.m_BlockCreate_Manager.m_Panel_List[i].SetEmotionSmile();
        }
        yield return new WaitForSeconds(0.5f);
        m_Sound_Manager.SetStop(false);
    }

    IEnumerator ClearAnimation(int star)
    {
        ScoreData scoreData = PlayerData.instance.GetScore(MainSceneScript.stageNum);
        
        // A stored star of 0 means this stage had never been cleared, so the first clear earns 10
        // coins.
        if(scoreData.star == 0)
        {
            getCoins = getCoins + 10;
            m_gold.text = string.Empty + getCoins;
        }

        // The previous best is kept before it is overwritten, so the animation knows how many
        // stars are new.
        int oldStar = scoreData.star;
        // Only an improvement raises the total. For example, a stored 1 star and 3 now adds 2.
        if(star > scoreData.star)
        {
            PlayerData.instance.totalStar +=  (star - scoreData.star);
        }
        scoreData.star = Mathf.Max(star, scoreData.star);
        scoreData.score = Mathf.Max(Data_Manager.Instance.m_Score, scoreData.score);

        // Pays each multiple of 10 between the old and new totals. For an old total of 48 and a
        // new total of 51, only i = 50 pays, and because 50 is also a multiple of 50 it pays
        // rewardGold_50.
        for(int i = oldTotalStar + 1; i <= PlayerData.instance.totalStar; i++)
        {
            if(i % starInterval == 0 && i > 0)
            {
               int gold = i % 50 == 0 ? rewardGold_50 : rewardGold_10;
               Data_Manager.Instance.AddCoin(gold);
               Debug.Log(i + " 획득 : " + gold);
            }
        }
        
        // At this point getCoins is 10 on a first clear and 0 otherwise. Milestone gold was
        // already credited in the loop above.
        Data_Manager.Instance.AddCoin(getCoins);                
        
        // Progress is saved before any animation plays, so it is kept even if the player leaves
        // during the animation.
        PlayerData.instance.Save();
        PlayerData.instance.UpdateLastOpenLevel();

        // Waits for the popup's intro animation to finish.
        yield return new WaitUntil(() => thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("End"));
        bonusStarAnim.gameObject.SetActive(true);
        
        // The star argument is 1 to 3, so the first trigger always fires. Each further star fires
        // its trigger 0.4 seconds after the previous one.
        if(star > 0)
        {
            clearStarAnim1.SetTrigger("star"+1);
            yield return null;
            yield return new WaitForSeconds(0.4f);
        }
        if(star > 1)
        {
            clearStarAnim2.SetTrigger("star"+2);
            yield return null;
            yield return new WaitForSeconds(0.4f);
        }
        if(star > 2)
        {
            clearStarAnim3.SetTrigger("star"+3);
            yield return null;
            yield return new WaitForSeconds(0.4f);
        }

        effectStar.SetActive(true);
        effectColorPaper.SetActive(true);

        // Only newly earned stars fly to the counter. Each is numbered oldStar + k to pick its
        // moveStar image, and the counter label steps up by one for each star.
        if(oldStar < star)
        {
            int bonusStar = star - oldStar;
            
            if(bonusStar > 0)
            {
                yield return StartCoroutine(MoveStarToTop(oldStar + 1));
                m_totalstar.text = "x " + (oldTotalStar + 1);
                yield return StartCoroutine(RewardStar(oldTotalStar + 1));
            }

            // For the second and third new stars, the bonus star first slides left and the reward
            // strip is redrawn one star further on, with its next-star icon hidden.
            if(bonusStar > 1)
            {
                mainStar.color = Color.white;
                yield return StartCoroutine(MoveStarToLeft(0));
                MoveReward(0, true);
                yield return StartCoroutine(MoveStarToTop(oldStar + 2));
                m_totalstar.text = "x " + (oldTotalStar + 2);
                yield return StartCoroutine(RewardStar(oldTotalStar + 2));
            }

            if(bonusStar > 2)
            {
                mainStar.color = Color.white;
                MoveReward(1, true);
                yield return StartCoroutine(MoveStarToLeft(1));
                MoveReward(1, true);
                yield return StartCoroutine(MoveStarToTop(oldStar + 3));
                m_totalstar.text = "x " + (oldTotalStar + 3);
                yield return StartCoroutine(RewardStar(oldTotalStar + 3));
            }
        }        
        
        yield return null;
        // Signals that the result sequence has finished.
        Data_Manager.Instance.isResultEnd = true;
    }

    /// <summary>
    /// Slot i stands for the star count cur - 3 + i, so slot 4 is the next star. An icon shows only
    /// for counts above cur that are multiples of 10, and the slot's star image shows when cur - 4
    /// + i &gt;= 0. For example, with cur = 8 the slots cover 5 to 13, only slot 5 (count 10) gets
    /// an icon, and all nine stars show.
    /// </summary>
    void MoveReward(int addStar, bool mainRewardOff = false)
    {
        int cur = oldTotalStar + addStar;

        for(int i=0; i<9; i++)
        {
            if((cur - 3 + i) % starInterval == 0 && cur - 3 + i > 0 && cur - 3 + i > cur)
            {
                rewardIcons[i].SetActive(true);

                // A multiple of 50 gets the larger sprite and the rewardGold_50 label; any other
                // multiple of 10 gets the smaller sprite and rewardGold_10.
                if((cur - 3 + i) % 50 == 0) // 1000
                {
                    rewardIcons[i].GetComponent<Image>().sprite = sprReward1000;
                    rewardIcons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(66, 47);
                    rewardIcons[i].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = rewardGold_50.ToString();
                }
                else // 200
                {
                    rewardIcons[i].GetComponent<Image>().sprite = sprReward200;
                    rewardIcons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(57, 43);
                    rewardIcons[i].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = rewardGold_10.ToString();
                }
            }
            else
            {
                rewardIcons[i].SetActive(false);
            }

            if(cur - 4 + i >= 0)
            {
                rewardStars[i].enabled = true;
            }
            else
            {
                rewardStars[i].enabled = false;
            }            
        }

        // Slot 4 is the next star's milestone icon, hidden while a star is already flying toward
        // it.
        if(mainRewardOff)
        {
            rewardIcons[4].SetActive(false);
        }
    }

    /// <summary>
    /// Fires the bonus star's "move" trigger, hides moveStar[idx], then waits one frame plus 0.2
    /// seconds.
    /// </summary>
    IEnumerator MoveStarToLeft(int idx)
    {
        bonusStarAnim.SetTrigger("move");        
        moveStar[idx].enabled = false;
        yield return null;
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// idx is the 1-based star number: arrays are read at idx - 1 and the trigger is "move1" to
    /// "move3". The coroutine waits until that animator reaches "End".
    /// </summary>
    IEnumerator MoveStarToTop(int idx)
    {
        moveStar[idx - 1].enabled = true;
        moveStarAnim[idx - 1].SetTrigger("move" + idx);
        yield return null;
        yield return new WaitUntil(() => moveStarAnim[idx - 1].GetCurrentAnimatorStateInfo(0).IsName("End"));
    }

    /// <summary>
    /// Acts only when the new total is a milestone. It hides slots 4 and 5, plays the larger or
    /// smaller coin animation to its end, bursts particles at the gold label and adds the payout to
    /// the displayed getCoins. The coins themselves were credited in ClearAnimation.
    /// </summary>
    IEnumerator RewardStar(int curTotalStar)
    {
        if(curTotalStar % starInterval == 0)
        {
            rewardIcons[5].SetActive(false);
            rewardIcons[4].SetActive(false);

            if(curTotalStar % 50 == 0)
            {
                rewardCoin1000Anim.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = rewardGold_50.ToString();
                rewardCoin1000Anim.SetTrigger("move");
                yield return null;
                yield return new WaitUntil(() => rewardCoin1000Anim.GetCurrentAnimatorStateInfo(0).IsName("End"));
                Data_Manager.Instance.m_Particle_Manager.PlayEffect(PARTICLEEFFECT.STARGOLDBONUS, m_gold.transform.position, Quaternion.identity, BlockCreate_Manager.m_EffectRoot, true);
            }
            else
            {
                rewardCoin200Anim.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = rewardGold_10.ToString();
                rewardCoin200Anim.SetTrigger("move");
                yield return null;
                yield return new WaitUntil(() => rewardCoin200Anim.GetCurrentAnimatorStateInfo(0).IsName("End"));
                Data_Manager.Instance.m_Particle_Manager.PlayEffect(PARTICLEEFFECT.STARGOLDBONUS, m_gold.transform.position, Quaternion.identity, BlockCreate_Manager.m_EffectRoot, true);
            }
            getCoins = getCoins + (curTotalStar % 50 == 0 ? rewardGold_50 : rewardGold_10);
            m_gold.text = string.Empty + getCoins;
            Data_Manager.Instance.Play_SFX(SFX.GIFT_SOUND);
        }
    }

    /// <summary>
    /// Counts up by 21 every 0.01 seconds. The last step can overshoot, so the final line sets the
    /// exact score.
    /// </summary>
    IEnumerator ScoreAnimation(int score)
    {
        int currentScore = 0;

        while (currentScore < score)
        {
            currentScore = currentScore + 21;
            m_score.text = currentScore + string.Empty;
            yield return new WaitForSeconds(0.01f);
        }

        m_score.text = score + string.Empty;
    }

    /// <summary>
    /// Hides the celebration effects and the daily button before the daily reward check runs.
    /// </summary>
    public void OpenDailyReward()
    {
        effectStar.SetActive(false);
        effectColorPaper.SetActive(false);
        

        dailyButton.gameObject.SetActive(false);
        Data_Manager.Instance.CheckDailyReward();
    }

    /// <summary>
    /// The static isSceneLoading flag blocks repeated taps while a transition is pending. A pending
    /// rating window takes priority: it receives Button_MainMenu as its completion, and the flag is
    /// cleared. Otherwise an interstitial ad is shown when one is loaded, ads are not removed and
    /// TotalPlayTime is above 4. Its close handler unregisters itself and then calls
    /// Button_MainMenu(true).
    /// </summary>
    public void GotoMain()
    {
        if(Data_Manager.isSceneLoading)
            return;

        Data_Manager.isSceneLoading = true;

        Data_Manager.Instance.m_Sound_Manager.SetStop(true);

        int totalPlayTime = PlayerPrefs.GetInt("TotalPlayTime", 0);
        bool isRemoveAds = PlayerPrefs.GetInt("RemoveAds", 0) == 1;
        bool canShowInterstitialAd = totalPlayTime > 4;

        if(ShowRating(Data_Manager.Instance.m_Button_Manager.Button_MainMenu))
        {
            gameObject.SetActive(false);
            Data_Manager.isSceneLoading = false;
            return;
        }

        if(Ads_Manager.Instance().IsInterstitialLoaded() && !isRemoveAds && canShowInterstitialAd)
        {
            Ads_Manager.Instance().OnInterstitialAdClose = () => 
            {
                Ads_Manager.Instance().OnInterstitialAdClose = null;
                Data_Manager.Instance.m_Button_Manager.Button_MainMenu(true);
            };
            Ads_Manager.Instance().showResultAds();
            return;
        }
        Data_Manager.Instance.m_Button_Manager.Button_MainMenu();
    }

    public void GotoNext()
    {
        if(Data_Manager.isSceneLoading)
            return;
        
        Data_Manager.isSceneLoading = true;

        Data_Manager.Instance.m_Sound_Manager.SetStop(true);

        int totalPlayTime = PlayerPrefs.GetInt("TotalPlayTime", 0);
        bool isRemoveAds = PlayerPrefs.GetInt("RemoveAds", 0) == 1;
        // Unlike GotoMain, ads here run only when TotalPlayTime is 5, 8, 11 and so on. For 8, (8 -
        // 5) % 3 is 0.
        bool canShowInterstitialAd = totalPlayTime > 4 && (totalPlayTime - 5) % 3 == 0;

        if(ShowRating(Data_Manager.Instance.m_Button_Manager.Button_Next))
        {
            Data_Manager.isSceneLoading = false;
            gameObject.SetActive(false);
            return;
        }
        
        if(canShowInterstitialAd && Ads_Manager.Instance().IsInterstitialLoaded() && !isRemoveAds)
        {
            Ads_Manager.Instance().OnInterstitialAdClose = () => 
            {
                Ads_Manager.Instance().OnInterstitialAdClose = null;
                Data_Manager.Instance.m_Button_Manager.Button_Next(true);
            };
            Ads_Manager.Instance().showResultAds();
            return;
        }
        Data_Manager.Instance.m_Button_Manager.Button_Next();
    }

    /// <summary>
    /// Follows the same rating, ad and flag sequence as GotoNext, ending in Button_Retry.
    /// </summary>
    public void GotoRetry()
    {
        if(Data_Manager.isSceneLoading)
            return;

        Data_Manager.isSceneLoading = true;

        Data_Manager.Instance.m_Sound_Manager.SetStop(true);

        int totalPlayTime = PlayerPrefs.GetInt("TotalPlayTime", 0);
        bool isRemoveAds = PlayerPrefs.GetInt("RemoveAds", 0) == 1;
        bool canShowInterstitialAd = totalPlayTime > 4 && (totalPlayTime - 5) % 3 == 0;

        if(ShowRating(Data_Manager.Instance.m_Button_Manager.Button_Retry))
        {
            Data_Manager.isSceneLoading = false;
            gameObject.SetActive(false);
            return;
        }
        
        if(canShowInterstitialAd && Ads_Manager.Instance().IsInterstitialLoaded() && !isRemoveAds)
        {
            Ads_Manager.Instance().OnInterstitialAdClose = () => 
            {
                Ads_Manager.Instance().OnInterstitialAdClose = null;
                Data_Manager.Instance.m_Button_Manager.Button_Retry(true);
            };
            Ads_Manager.Instance().showResultAds();
            return;
        }
        Data_Manager.Instance.m_Button_Manager.Button_Retry();
    }

    /// <summary>
    /// Returns true when the rating window was opened, which tells the caller to stop. The window
    /// later calls complete to continue the navigation.
    /// </summary>
    public bool ShowRating(System.Action<bool> complete)
    {
        if(isShowRatingWindow)
        {
            m_Rate_Window.onComplete = complete;
            isShowRatingWindow = false;
            m_Rate_Window.gameObject.SetActive(true);
            return true;
        }
        return false;
    }
}
