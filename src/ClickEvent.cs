/*
 * Turns a pointer release on a UI element into a position and raises it through the static
 * ClickList event. Because the event is static, each subscriber hears releases from every
 * ClickEvent instance and must remove its own handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class ClickEvent : MonoBehaviour,IPointerUpHandler
{
    RectTransform rectTransform;
    // Use this for initialization
    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 点击抬起时触发（需要 IPointerUpHandle 接口）
    /// </summary>
    /// <param name="data"></param>
    public void OnPointerUp(PointerEventData data)
    {
        // The reported point is the local pointer point plus anchoredPosition: a local (10, 5) on
        // an element anchored at (100, 200) gives (110, 205).
        Vector2 pos = GetOffset(data) + rectTransform.anchoredPosition;
        if (cb != null)
        {
            cb(pos);
        }
    }


    // 获取相对UI左下角距离
    private Vector2 GetOffset(PointerEventData data)
    {
        Vector2 localPos;
        // If the screen point can't be mapped onto the rectangle's plane, the offset is zero and
        // only anchoredPosition is reported.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out localPos))
        {
            return localPos;
        }
        return Vector2.zero;
    }

    private static event Action<Vector2> cb;
    public static event Action<Vector2> ClickList
    {
        add
        {
            cb += value;
        }
        remove
        {
            cb -= value;
        }
    }
}
