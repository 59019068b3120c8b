/*
 * Sets the Image's sprite to the one-, two- or three-star sprite for 1, 2 or 3; any other number
 * leaves the current sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class StarState : MonoBehaviour
{
    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    public void SetStar(int star)
    {
        Image img = GetComponent<Image>();
        switch (star)
        {
            case 1: img.sprite = oneStar;
                break;
            case 2: img.sprite = twoStar;
                break;
            case 3: img.sprite = threeStar;
                break;
        }
    }
}
