/*
 * On each enable, plays the configured sound through Data_Manager unless it is NONE or
 * MainSceneScript.playCount is zero. PlaySfx applies the same check one frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SFXPlayer : MonoBehaviour
{
    public SFXPlayData sfxData;
    
    void OnEnable() 
    {
        if(MainSceneScript.playCount > 0 && sfxData.sfx != SFX.NONE)
        {
            // 특정 사운드만 플레이 시킨다.
            Data_Manager.Instance.Play_SFX(sfxData);
        }
    }

    IEnumerator PlaySfx()
    {
        yield return null;
        if(MainSceneScript.playCount > 0 && sfxData.sfx != SFX.NONE)
        {
            // 특정 사운드만 플레이 시킨다.
            Data_Manager.Instance.Play_SFX(sfxData);
        }
    }
}
