/*
 * Shows the mute-sound track's playback progress as a radial fill and restarts audio when none of
 * Sound_Manager's sources are playing. StartTimer resets and starts a stopwatch, then launches
 * TimerOn by name, which StopTImer stops by that same name. The loop polls every 0.1 seconds until
 * it is stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class SoundTimer : MonoBehaviour {

	public Image m_Timer;
    public Sound_Manager m_Sound_Manager;
    public AudioSource m_MuteSound;

    float fillAmout = 0.0125f;

    System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();

    // Use this for initialization
    void Start () {
		
	}

    public void StartTimer()
    {
        timer.Reset();
        timer.Start();
        StartCoroutine("TimerOn");
    }

    public void StopTImer()
    {
        StopCoroutine("TimerOn");
    }

    IEnumerator TimerOn()
    {
        while(true)
        {
            // The fill is clip time divided by Sound_Manager.GetSoundTime(). For example, 3
            // seconds of a 4-second clip gives 0.75, and a full value wraps back to 0.
            fillAmout = m_MuteSound.time / Sound_Manager.GetSoundTime();

            m_Timer.fillAmount = fillAmout;
            if(m_Timer.fillAmount >= 1)
            {
                m_Timer.fillAmount = 0;
            }

            int playCount = 0;

            // The loop stops at the first playing source, so playCount is 0 only when none play.
            // That case triggers StartAudioAnyway.
            for(int i = 0; i < m_Sound_Manager.m_AudioList.Count; i++)
            {
                if(m_Sound_Manager.m_AudioList[i].isPlaying)
                {
                    playCount++;
                    break;
                }
            }
            
            if(playCount == 0)
            {
                m_Timer.fillAmount = 0;
                m_Sound_Manager.StartAudioAnyway();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
