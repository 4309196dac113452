using UnityEngine;

/// <summary>
/// Sits on the popups' parent; the top popup is its last active child.
/// </summary>
public class PopupHelper : MonoBehaviour
{
    static PopupHelper m_Instance;

    void Awake()
    {
        m_Instance = this;
    }

    public static void Close()
    {
        for (int i = m_Instance.transform.childCount - 1; i >= 0; i--)
        {
            GameObject popup = m_Instance.transform.GetChild(i).gameObject;
            if (popup.activeSelf)
            {
                popup.SetActive(false);
                return;
            }
        }
    }
}
