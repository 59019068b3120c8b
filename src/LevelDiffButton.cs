/*
 * Holds a button's state visuals: setting isDisable dims its image to half alpha, and setting
 * isSelected shows the select image and drives the animator's select flag when an animator is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelDiffButton : MonoBehaviour
{
    public Image selectImage;
        	
    public Vector3 selectPosition;

    public Image image;
	public Animator anim;
	
    private bool _isDisable = false;
    public bool isDisable
    {
        get { return _isDisable; }
        set {
            _isDisable = value;
            image.color = !value ? Color.white : new Color(1,1,1,0.5f);
        }
    }
	
	private bool _isSelected;
	public bool isSelected
	{
		get {return _isSelected;}
		set {
			_isSelected = value;
			
			selectImage.gameObject.SetActive(value);
			if (anim != null)
			{
				anim.SetBool("select", value);
			}
		}
	}
}
