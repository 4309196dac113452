using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SFXPlayData
{
    public SFX sfx;
}

/// <summary>
/// Plays the stage music: every track of m_AudioList together, the muted timing track that
/// SoundTimer reads among them.
/// </summary>
public class Sound_Manager : MonoBehaviour
{
    static float m_SoundTime;

    public List<AudioSource> m_AudioList;
    public SoundTimer m_SoundTimer;

    bool m_IsStop;

    void Start()
    {
        m_SoundTime = m_AudioList[0].clip.length;
        StartAudioAnyway();
        m_SoundTimer.StartTimer();
    }

    public static float GetSoundTime()
    {
        return m_SoundTime;
    }

    /// <summary>
    /// Stopping halts the music and keeps StartAudioAnyway from restarting it until SetStop(false).
    /// </summary>
    public void SetStop(bool stop)
    {
        m_IsStop = stop;
        if (stop)
        {
            foreach (AudioSource audio in m_AudioList)
                audio.Stop();
        }
    }

    public void StartAudioAnyway()
    {
        if (m_IsStop)
            return;
        foreach (AudioSource audio in m_AudioList)
            audio.Play();
    }
}
