/*
 * Moves the content's anchoredPosition by the gap, in content space, between the item and the
 * scroll rect's pivot, on each axis switched on.
 */
using UnityEngine;
using UnityEngine.UI;

// Scrolls a ScrollRect's content so that a given item sits at the centre of the view.
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public ScrollRect scrollRect;
    public bool horizontal = false;
    public bool vertical = true;

    public void CenterToItem(RectTransform item)
    {
        ScrollRect scroll = scrollRect != null ? scrollRect : GetComponent<ScrollRect>();
        if (scroll == null || scroll.content == null || item == null)
            return;
        RectTransform content = scroll.content;
        Vector3 itemPos = content.InverseTransformPoint(item.position);
        Vector3 centerPos = content.InverseTransformPoint(scroll.transform.position);
        Vector3 scale = content.localScale;
        Vector2 pos = content.anchoredPosition;
        if (horizontal)
            pos.x += (centerPos.x - itemPos.x) * scale.x;
        if (vertical)
            pos.y += (centerPos.y - itemPos.y) * scale.y;
        content.anchoredPosition = pos;
    }
}
