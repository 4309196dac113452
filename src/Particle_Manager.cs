/*
 * Makes a fresh copy of the prefab at the effect's enum index, places and parents it, and destroys
 * it m_EffectTime seconds later; nothing is reused.
 */
using UnityEngine;

public enum PARTICLEEFFECT
{
    STARGOLDBONUS,
    COIN
}

public class Particle_Manager : MonoBehaviour
{
    /// <summary>One effect prefab per PARTICLEEFFECT, in the enum's order.</summary>
    public GameObject[] m_Effects;
    public float m_EffectTime = 1f;

    public void PlayEffect(PARTICLEEFFECT effect, Vector3 pos, Quaternion rot, Transform parent, bool worldPositionStays)
    {
        GameObject go = Instantiate(m_Effects[(int)effect], pos, rot);
        go.transform.SetParent(parent, worldPositionStays);
        Destroy(go, m_EffectTime);
    }
}
