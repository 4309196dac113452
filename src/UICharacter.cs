using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A collection cell of the stats popup.
/// </summary>
public class UICharacter : MonoBehaviour, IPointerClickHandler
{
    public System.Action OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
            OnClick();
    }

    public void SetActive(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
