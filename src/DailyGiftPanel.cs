/*
 * Builds one row per daily gift from DataManager and lets the player claim the gifts in order. The
 * count of received login rewards is the index of the next gift, and claiming is allowed only
 * while that count is below the login day count. After each view or claim, the scroll content
 * moves so the next gift sits at the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyGiftPanel : MonoBehaviour {

	public GameObject itemList;
	public DailyGiftItem itemPrefab;
	public Button collectButton;
	public ScrollRect scrollRect;
	public RectTransform contentRect;
	
	private List<DailyGiftItem> items = new List<DailyGiftItem>();

	/// <summary>
	/// The rows are created once, in the same order as dailyGifts, so items[i] matches
	/// dailyGifts[i] for OnView and ReceiveReward.
	/// </summary>
	void Start() {
		for (int i = 0; i < SingletonScriptableObject<DataManager>.Instance.dailyGifts.Length; i++) {
			Giftable gift = SingletonScriptableObject<DataManager>.Instance.dailyGifts[i];
			DailyGiftItem newItem = Instantiate<DailyGiftItem>(itemPrefab);
			newItem.transform.SetParent(itemList.transform, false);
			newItem.UpdateView(i, gift);
			items.Add(newItem);
		}
	}

	public void OnView() {
		for (int i = 0; i < items.Count; i++) {
			Giftable gift = SingletonScriptableObject<DataManager>.Instance.dailyGifts[i];
			items[i].UpdateView(i, gift);
		}
		UpdateCollectButton();
		SnapToNextGift();
	}

	void UpdateCollectButton() {
		if (PlayerPrefsManager.receivedLoginReward < PlayerPrefsManager.loginDay) {
			collectButton.interactable = true;
		} else {
			collectButton.interactable = false;
		}
	}

	public void ReceiveReward() {
		int rewardDay = PlayerPrefsManager.receivedLoginReward;
		// Example: with loginDay 3 and receivedLoginReward 3, every earned gift has been taken, so
		// nothing happens.
		if (rewardDay >= PlayerPrefsManager.loginDay) return;
        GameItem selectedDay = items[rewardDay];
		selectedDay.isSelected = true;

		PlayerPrefsManager.receivedLoginReward++;
		Giftable gift = SingletonScriptableObject<DataManager>.Instance.dailyGifts[rewardDay];
		gift.Apply();
		
		UpdateCollectButton();
		SnapToNextGift();
	}

	public void SnapToNextGift() {
		// The index is clamped so that, after the last gift is claimed, the view stays on the last
		// row instead of indexing past the list.
		int index = Mathf.Clamp(PlayerPrefsManager.receivedLoginReward, 0 ,items.Count - 1);
		//Reset position
		GameItem nextItem = items[index];
		// Scrolling to the top and forcing a canvas update first makes the item's position
		// relative to the scroll view equal its offset from the top of the content.
		scrollRect.normalizedPosition = new Vector2(0f, 1f);
		Canvas.ForceUpdateCanvases();
		//calculate target position
		float targetY;
		targetY = -scrollRect.transform.InverseTransformPoint(nextItem.transform.position).y;
		targetY = Mathf.Max(0, targetY);
		targetY = Mathf.Min(contentRect.sizeDelta.y - 839f, targetY);

		contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, targetY);
	}

}
