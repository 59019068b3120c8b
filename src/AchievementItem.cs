/*
 * Fills one achievement row from the current achievement of an AchievementGroup: title,
 * description, reward icons, and then a claim button, a done marker or a progress bar. This class
 * only renders the row; the caller attaches getButton's click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
	public Text titleText;
	public Text descriptionText;
	public MyButton[] rewards;
	public Slider slider;
	public Text sliderText;
	public Button getButton;
	public GameObject doneButton;

	public void UpdateView(AchievementGroup achievementGroup)
	{
		titleText.text = achievementGroup.currentAchievement.title.ToUpper();
		descriptionText.text = achievementGroup.currentAchievement.description;

		// Reward slots past the end of the gift box are hidden. For example, a gift box with 2
		// entries and 4 slots shows only slots 0 and 1.
		for (int i = 0; i < rewards.Length; i++)
		{
			MyButton item = rewards[i];
			if (i >= achievementGroup.currentAchievement.giftBox.Length)
			{
				item.gameObject.SetActive(false);
				continue;
			}
			item.gameObject.SetActive(true);
			Giftable giftable = achievementGroup.currentAchievement.giftBox[i];
			item.mainText.text = giftable.Total();
			item.leftImage.sprite = giftable.Thumbnail();
		}

		getButton.gameObject.SetActive(achievementGroup.currentAchievement.CanReward());
		doneButton.SetActive(achievementGroup.isDone);
		slider.maxValue = achievementGroup.currentAchievement.activationValue;
		slider.value = achievementGroup.currentAchievement.value;
		sliderText.text = slider.value + " / " + slider.maxValue;
		// The progress slider shows only while the achievement is neither claimable nor done.
		slider.gameObject.SetActive(!achievementGroup.currentAchievement.CanReward() && !achievementGroup.isDone);

	}

	
}
