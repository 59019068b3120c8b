using UnityEngine;
using UnityEngine.UI;

public class EndlessTeamMember : GameItem
{
	public GameObject backgroundImage;

	public override bool isSelected
	{
		get
		{
			return base.isSelected;
		}
		set
		{
			base.isSelected = value;
			// The background shows only while the item is neither selected nor unavailable,
			// whichever setter ran last.
			backgroundImage.SetActive(!value);
		}
	}

	public override bool isUnavailable
	{
		get
		{
			return base.isUnavailable;
		}
		set
		{
			base.isUnavailable = value;
			backgroundImage.SetActive(!value);
		}
	}
}
