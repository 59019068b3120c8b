/*
 * Draws one leaderboard row: name, full-format score and a rank badge. The current player's name
 * is white and everyone else's is cyan. Ranks 1 to 3 get dedicated sprites with no number.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Image rankThumb;
    public Text rankIndex;
    public Text nameText;
    public Text scoreText;
    public Sprite firstSprite;
    public Sprite secondSprite;
    public Sprite thirdSprite;
    public Sprite fourSprite;

    public void UpdateView(TopPlayer player)
    {
        nameText.text = player.name;
        nameText.color = player.isCurrentPlayer ? new Color(1,1,1) : new Color(0,1,1);
        
        scoreText.text = player.score.ToFullNumberString();
        // Any rank other than 1, 2 or 3, including 0 or negative values, uses the fourth sprite
        // and shows the rank number.
        switch (player.rank)
        {
            case 1:
                rankThumb.sprite = firstSprite;
                rankIndex.gameObject.SetActive(false);
                break;
            case 2:
                rankThumb.sprite = secondSprite;
                rankIndex.gameObject.SetActive(false);
                break;
            case 3:
                rankThumb.sprite = thirdSprite;
                rankIndex.gameObject.SetActive(false);
                break;
            default:
                rankThumb.sprite = fourSprite;
                rankIndex.gameObject.SetActive(true);
                rankIndex.text = player.rank.ToString();
                break;
        }
    }
}
