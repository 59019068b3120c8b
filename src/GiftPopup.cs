/*
 * Popup that lists gifts as thumbnail-and-total items, fills in localized defaults for a missing
 * title or description, and applies the gifts through ReceiveGift. Show must run first, since it
 * stores the array that ReceiveGift walks. When the panel hides, the popup destroys its own
 * GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftPopup : MonoBehaviour
{
    [SerializeField] private Giftable[] gifts;

    [SerializeField] private UIController panel;

    [SerializeField] private Transform giftContainer;
    [SerializeField] private GameItem giftItemPrefab;

    [SerializeField] private Text titleText;
    [SerializeField] private Text descriptionText;

    /// <summary>
    /// A null title or description falls back to localized text, but an empty string hides its Text
    /// object instead.
    /// </summary>
    public void Show(Giftable[] theGifts, string title = null, string description = null, Action onHideAction = null)
    {

        if (title == null)
        {
            title = I2.Loc.ScriptLocalization.congrat;
        }

        if (description == null)
        {
            description = I2.Loc.ScriptLocalization.got_gift;
        }

        gifts = theGifts;
        titleText.text = title;
        descriptionText.text = description;

        titleText.gameObject.SetActive(title.Length > 0);
        descriptionText.gameObject.SetActive(description.Length > 0);

        foreach (var gift in gifts)
        {
            var giftItem = Instantiate(giftItemPrefab);
            giftItem.itemImage.sprite = gift.Thumbnail();
            giftItem.mainText.text = gift.Total();
            giftItem.transform.SetParent(giftContainer, false);
        }

        // Hiding the panel runs onHideAction if one was given, then destroys this popup's
        // GameObject.
        panel.onHide.AddListener(() =>
        {
            if (onHideAction != null)
            {
                onHideAction();
            }
            Destroy(gameObject);
        });

        panel.Show();
    }

    /// <summary>
    /// Applies each gift in the array that Show stored.
    /// </summary>
    public void ReceiveGift()
    {
        foreach (var gift in gifts)
        {
            gift.Apply();
        }
    }
}
