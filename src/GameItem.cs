/*
 * A list or grid cell with three flags: selected, highlighted and unavailable. Each setter stores
 * its flag and shows or hides the matching mark object, skipping a mark left unassigned.
 * isSelected and isUnavailable are virtual, so a subclass may override them.
 */
using UnityEngine;
using UnityEngine.UI;

// A cell of the game's lists and grids: picture, label and selected / highlighted / unavailable marks.
public class GameItem : MonoBehaviour
{
    public Image itemImage;
    public Text mainText;
    public GameObject selectedMark;
    public GameObject highlightMark;
    public GameObject unavailableMark;

    private bool selected;
    private bool highlight;
    private bool unavailable;

    public virtual bool isSelected
    {
        get { return selected; }
        set
        {
            // The flag is stored even without a mark, so the getter stays right.
            selected = value;
            if (selectedMark != null)
                selectedMark.SetActive(value);
        }
    }

    public bool isHighlight
    {
        get { return highlight; }
        set
        {
            highlight = value;
            if (highlightMark != null)
                highlightMark.SetActive(value);
        }
    }

    public virtual bool isUnavailable
    {
        get { return unavailable; }
        set
        {
            unavailable = value;
            if (unavailableMark != null)
                unavailableMark.SetActive(value);
        }
    }
}
