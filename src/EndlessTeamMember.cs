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
			// The background shows only while the item is neither selected nor unavailable.
			backgroundImage.SetActive(!isSelected && !isUnavailable);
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
			backgroundImage.SetActive(!isSelected && !isUnavailable);
		}
	}
}
