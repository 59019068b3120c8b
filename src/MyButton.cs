/*
 * A Button that also holds a main text and two images.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : Button
{
    public Text mainText;

    public Image backgroundImage;

    public Image leftImage;

    public MyButton()
    {
    }
}
