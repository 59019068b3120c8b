/*
 * A scroll view whose SetAdapter clears the content, then parents one adapter cell per index,
 * keeping each cell's local layout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TableView : ScrollRect
{
    public void SetAdapter(TableViewAdapter adapter)
    {
        foreach(Transform child in content)
            Destroy(child.gameObject);

        int itemCount = adapter.numberOfItems();
        for (int i = 0; i < itemCount; i++)
        {
            var viewCell = adapter.cellAtIndex(i);
            viewCell.SetParent(content, false);
        }
    }
}
