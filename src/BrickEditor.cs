/*
 * Marks one brick slot of the grid as selected or not. Clicks toggle the selection and hovering
 * tints it red, but only while the last chosen tool item is BRICK. The selection shows as a red or
 * clear Image, and MapEditor saves and loads isSelected by brick index.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class BrickEditor : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler ,IPointerExitHandler {

    public int index;
    public bool isSelected;
    public int x;
    public int y;

    Image brickImage;

    void Awake()
    {
        brickImage = GetComponent<Image>();
        // The brick starts invisible. Awake needs an Image component on the same object.
        brickImage.color = Color.clear;

        isSelected         = false;
        }

    /// <summary>
    /// 포인터 클릭
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // If no tool has been picked yet, lastToolItem is null and clicks do nothing. Any other
        // tool leaves the selection unchanged.
        if (ToolItem.lastToolItem != null && ToolItem.lastToolItem.itemType == ToolItemType.BRICK) {
            isSelected = !isSelected;
            UpdateColor();
            }
        }

    /// <summary>
    /// 포인터 엔터
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ToolItem.lastToolItem != null && ToolItem.lastToolItem.itemType == ToolItemType.BRICK)
            brickImage.color = Color.red;
        }

    /// <summary>
    /// 포인터 나가
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        // The color is restored from isSelected rather than cleared, so a selected brick stays red
        // after the pointer leaves.
        if (ToolItem.lastToolItem != null && ToolItem.lastToolItem.itemType == ToolItemType.BRICK)
                UpdateColor();
        }

    /// <summary>
    /// 칼라 업데이트
    /// </summary>
    public void UpdateColor()
    {
        if (isSelected)
            brickImage.color = Color.red;
        else
            brickImage.color = Color.clear;
        }
    }
