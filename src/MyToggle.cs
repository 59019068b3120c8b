/*
 * A Toggle with a main text, background and highlight image; setting isHighlight shows or hides
 * the highlight image's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyToggle : Toggle
{
    public Text mainText;

    public Image backgroundImage;

    public Image highlightImage;

    private bool _isHighlight;

    public bool isHighlight
    {
        get { return _isHighlight; }
        set
        {
            _isHighlight = value;

            highlightImage.gameObject.SetActive(value);
        }
    }

    public MyToggle()
    {
    }
}
