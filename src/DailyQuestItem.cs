/*
 * Renders one daily quest row: its description, up to rewards.Length gift icons, and then a claim
 * button, a done marker or a progress slider, chosen by CanReward and rewarded.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestItem : MonoBehaviour
{
	public Text descriptionText;
	public MyButton[] rewards;
	public Slider slider;
	public Text sliderText;
	public Button getButton;
	public GameObject doneButton;

	public void UpdateView(DailyQuest quest)
	{
		descriptionText.text = quest.description;

		for (int i = 0; i < rewards.Length; i++)
		{
			MyButton item = rewards[i];
			// Slots past the end of the quest's gift box are hidden.
			if (i >= quest.giftBox.Length)
			{
				item.gameObject.SetActive(false);
				continue;
			}
			item.gameObject.SetActive(true);
			Giftable giftable = quest.giftBox[i];
			item.mainText.text = giftable.Total();
			item.leftImage.sprite = giftable.Thumbnail();
		}

		getButton.gameObject.SetActive(quest.CanReward());
		doneButton.SetActive(quest.rewarded);
		slider.maxValue = quest.activationValue;
		slider.value = quest.value;
		sliderText.text = slider.value + " / " + slider.maxValue;
		// The slider is hidden once the quest is claimable or already rewarded.
		slider.gameObject.SetActive(!quest.CanReward() && !quest.rewarded);

	}

	
}
