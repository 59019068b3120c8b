/*
 * Stores a plane's score and writes it with thousands separators into a Text, found on the same
 * object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

// The score readout of a plane.
public class DisplayScore : MonoBehaviour
{
    public Text scoreText;
    public int score { get; private set; }

    public void ShowScore(int value)
    {
        score = value;
        if (scoreText == null)
            scoreText = GetComponent<Text>();
        if (scoreText != null)
            scoreText.text = value.ToFullNumberString();
    }
}
