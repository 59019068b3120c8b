/*
 * Shows the given pre-match item on every pack in packs and sets the shared description text from
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreItemShopPanel : MonoBehaviour
{
    public Text description;
    public PreItemPack[] packs;

    public void UpdateView(PreItem item)
    {
        foreach(PreItemPack pack in packs)
        {
            pack.UpdateView(item);
        }

        description.text = item.Description();
    }
}
