/*
 * Shows one level-select tile from saved progress. `Awake` caches the tile's Button.
 * `SetLevelData` picks stars, a locked look with the required star count, or a plain locked look,
 * then writes a 1-based number.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
    public Image levelImage;
    public Sprite levelAvailable;
    public Sprite levelUnavailable;
    public Text levelText;

    public Image starImage;
    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    public MyButton requiredStar;
    public MyButton requiredLevel;

    [HideInInspector]
    public Button button;
    private void Awake()
    {
        button = GetComponent<Button>();
    }
    public void SetLevelData(int index)
    {
        // A level counts as reached when its index is at most `playerMaxLevel` and exists in
        // `gameLevels`: with a max level of 4, indices 0 through 4 pass.
        if (index <= PlayerPrefsManager.playerMaxLevel && index < SingletonScriptableObject<DataManager>.Instance.gameLevels.Length)
        {
            DisplayStar(index);
            // A reached level can still be locked by star count; starRequired is not used here.
            if (!Extension.isLevelAvailable(index, out int starRequired))
            {
                // An unlocked, reached level keeps whatever sprite it already has; this class
                // never assigns `levelAvailable`.
                levelImage.sprite = levelUnavailable;
                requiredStar.gameObject.SetActive(true);

                var stageData = SingletonScriptableObject<DataManager>.Instance.gameLevels[index];
                // The shown count comes from the stage's own `starRequired` field.
                requiredStar.mainText.text = stageData.starRequired.ToString();
            }
        }
        else
        {
            starImage.gameObject.SetActive(false);
            levelImage.sprite = levelUnavailable;
        }
        // The label is 1-based, so index 0 reads "1".
        levelText.text = (index + 1).ToString();
    }
    private void DisplayStar(int index)
    {
        var playerLevelDataList = PlayerPrefsManager.playerLevelDataList;
        // A level with no saved entry shows no stars.
        if (index < playerLevelDataList.Count)
        {
            var levelData = playerLevelDataList[index];
            switch (levelData.star)
            {
                case 1:
                    starImage.gameObject.SetActive(true);
                    starImage.sprite = oneStar;
                    break;
                case 2:
                    starImage.gameObject.SetActive(true);
                    starImage.sprite = twoStar;
                    break;
                case 3:
                    starImage.gameObject.SetActive(true);
                    starImage.sprite = threeStar;
                    break;
                // Any star value outside 1 to 3, such as 0, hides the star image.
                default:
                    starImage.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            starImage.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Forwards the click straight to the tutorial controller.
    /// </summary>
    public void Btn_Level_1_Tutorial() { TutController._tutorial.Btn_Level_1(); }
}
