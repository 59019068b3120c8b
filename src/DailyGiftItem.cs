/*
 * Renders one day of the daily gift list: amount, thumbnail, a 1-based day label, a selected state
 * for claimed days and a highlight for the current login day.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DailyGiftItem : GameItem
{
    public Text indexText;

    private void Awake()
    {
        // Its own Canvas and GraphicRaycaster let the item draw and take clicks as a separate
        // canvas.
        this.gameObject.AddComponent<Canvas>();
        this.gameObject.AddComponent<GraphicRaycaster>();
    }

    public void UpdateView(int index, Giftable gift)
    {
        this.mainText.text = gift.Total();
        this.itemImage.sprite = gift.Thumbnail();

        // index is 0-based: with receivedLoginReward 3, indices 0 to 2 (days 1 to 3) show as
        // claimed.
        if (index + 1 <= PlayerPrefsManager.receivedLoginReward)
        {
            this.isSelected = true;
        }
        else
        {
            this.isSelected = false;
        }

        if (index + 1 == PlayerPrefsManager.loginDay)
        {
            this.isHighlight = true;
        }
        else
        {
            this.isHighlight = false;
        }

        this.indexText.text = (index + 1) + string.Empty;

    }
}
