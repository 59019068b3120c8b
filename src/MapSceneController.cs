 /*
  * Builds and drives the stage map. Awake creates a level marker under each map position, wires
  * its click to SelectLevel, draws a line back to the previous marker and reveals areas for
  * reached stages. OnView centers the scroll view on the viewed stage, may drop a gift near the
  * screen center after wins, places or animates the plane marker and shows the star total.
  * SelectLevel checks lock rules before filling LevelPanel and showing its canvas, while
  * ShowTutorial and OnEndTutorial lock and then restore every button but the first stage's.
  */
 using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;


/// <summary>
/// Maps a stage index to an object that SetUpLevel activates once the player has reached that
/// stage.
/// </summary>
[System.Serializable]
public class UnlockArea : SerializableDictionaryBase<int, GameObject>
{

}

public class MapSceneController : MonoBehaviour {

    public SceneController sceneController;
    public ScrollRectEnsureVisible scrollRect;

    public Level levelNormalPrefab;
    public Level levelBossPrefab;
    public Level levelSpecialPrefab;

    public RectTransform[] levelPositions;
    public RectTransform[] giftPositions;
    
    
    public LevelPanel levelPanel;
    public UIController levelCanvas;
    
    public PreItemShopPanel preItemShopPanel;

    public GameObject lineContainer;

    public RawImage linePrefab;

    public RectTransform planeThumb;

    public UnlockArea unlockAreaDict;

    public GameObject giftPrefab;

    private Button firstLevelButton;

    public Text starTotal;

    private void Awake()
    {
        // Every fifth marker is a boss: indices 4, 9, 14 and so on, which are 1-based stages 5,
        // 10, 15.
        for (int i = 0; i < levelPositions.Length; ++i)
        {
            //Boss
            if ((i % 5) ==  4)
            {
                Level blvl = Instantiate(levelBossPrefab);
                SetUpLevel(blvl, i);
            }
            //Normal
            else
            {
                Level lvl = Instantiate(levelNormalPrefab);
                SetUpLevel(lvl, i);
            }
        }
    }

    public void OnView()
    {
        // A newly unlocked stage moves the viewed stage to the highest one reached, and the flag
        // is passed on so the plane marker animates into it.
        bool unlockNewLevel = PlayerPrefsManager.unlockNewLevel;
        if (unlockNewLevel)
        {
            PlayerPrefsManager.viewedLevel = PlayerPrefsManager.playerMaxLevel;
        }
        int viewedLevel = PlayerPrefsManager.viewedLevel;
        this.SnapToLevel(viewedLevel);
        this.DisplayGift();
        DisplayPlaneThumb(viewedLevel,unlockNewLevel);

        // Each stage holds three stars, so 10 stages give a maximum of 30.
        starTotal.text = string.Format("{0}/{1}", PlayerPrefsManager.PlayerTotalStar(), DataManager.Instance.gameLevels.Length * 3);
    }
    
    private void SetUpLevel(Level level, int index)
    {

        RectTransform pos = levelPositions[index];
        level.GetComponent<RectTransform>().SetParent(pos, false);
        level.SetLevelData(index);
        // index is a parameter of this call, so each marker's listener keeps its own value.
        level.button.onClick.AddListener(() => { this.SelectLevel(index); });
        if (index == 0)
        {
            // Kept for the tutorial, which leaves only this button clickable.
            firstLevelButton = level.button;
        }
        DrawLineLevel(level, index);
        // Stages up to the highest reached reveal their mapped area object, when one exists and is
        // set.
        if (index <= PlayerPrefsManager.playerMaxLevel)
        {
            if (unlockAreaDict.ContainsKey(index))
            {
                GameObject o = unlockAreaDict[index];
                if (o != null)
                {
                    o.SetActive(true);
                }
            }
        }
    }

    private void DrawLineLevel(Level level, int index)
    {
        if (index >= levelPositions.Length)
        {
            return;
        }

        //ignore first level
        if (index <= 0) {
            return;
        }

        RawImage newLine = Instantiate(linePrefab);
        newLine.transform.SetParent(lineContainer.transform, false);

        RectTransform newRect = newLine.GetComponent<RectTransform>();

        RectTransform currPos = levelPositions[index];
        RectTransform prevPos = levelPositions[index - 1];

        // The line sits on the current marker, spans the distance to the previous one, and is then
        // rotated toward it.
        newRect.localPosition = currPos.localPosition;

        float distance = Vector3.Distance(currPos.localPosition, prevPos.localPosition);
        newRect.sizeDelta = new Vector2(distance, newRect.sizeDelta.y);

        //set line texture
        Rect uvRect = newLine.uvRect;
        // The UV width repeats the texture once per 20 units of length, so a 100-unit line shows
        // it five times.
        uvRect.width = distance / 20f;
        newLine.uvRect = uvRect;

        //connect line from current to prev
        Vector3 diff = prevPos.position - currPos.position;
        // Vector3.Angle returns an unsigned 0 to 180 degrees, so the sign rotates counterclockwise
        // when the previous marker is higher and clockwise when it is lower.
        float sign = ((currPos.position.y < prevPos.position.y) ? 1.0f : -1.0f);
        newLine.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Vector3.Angle(Vector3.right, diff) * sign);

        // Lines into available stages are cyan, others grey.
        if (index.isLevelAvailable())
        {
            newLine.color = new Color32(0, 210, 255, 255);
        }
        else
        {
            newLine.color = new Color(0.3f, 0.3f, 0.3f);
        }

    }

    public void SelectLevel(int index)
    {
        // Checks run in order: beyond the highest reached stage, beyond the stage data, then the
        // star requirement from isLevelAvailable, whose out value fills the STAR parameter of the
        // message.
        if (index > PlayerPrefsManager.playerMaxLevel)
        {
            InfoPopup popup = Instantiate(DataManager.Instance.infoPopupPrefab);
            popup.Show(ScriptLocalization.stage_locked, ScriptLocalization.stage_locked_order);
            return;
        }
        if (index >= DataManager.Instance.gameLevels.Length)
        {
            InfoPopup popup = Instantiate(DataManager.Instance.infoPopupPrefab);
            popup.Show(ScriptLocalization.stage_locked, ScriptLocalization.stage_locked_unavailable);
            return;
        }

        int star;
        if (!index.isLevelAvailable(out star))
        {
            InfoPopup popup = Instantiate(DataManager.Instance.infoPopupPrefab);
            string message = ScriptLocalization.stage_locked_star;
            LocalizationManager.ApplyLocalizationParams(ref message, new Dictionary<string, object> { { "STAR", star.ToString() } });
            popup.Show(ScriptLocalization.stage_locked, message);
            return;
        }

        RectTransform pos = levelPositions[index];
        this.planeThumb.transform.position = pos.position;

        PlayerPrefsManager.selectedLevel = index;

        StageData levelData = DataManager.Instance.gameLevels[index];
        List<PlayerLevelData> playerLevelDataList = PlayerPrefsManager.playerLevelDataList;
        PlayerLevelData playerLevelData;
        // A stage without a saved record gets a fresh PlayerLevelData.
        if (index < playerLevelDataList.Count)
        {
            playerLevelData = playerLevelDataList[index];
        }
        else
        {
            playerLevelData = new PlayerLevelData();
        }

        // The panel takes the 1-based stage number; its play callback loads the gameplay scene and
        // the second opens the plane shop.
        this.levelPanel.UpdateViewWithLevel(playerLevelData, levelData, index + 1, () =>
            {
                this.sceneController.LoadScene("MainPlay");
                
            },
            () =>
            {
                sceneController.QuickGoToScreen(QuickViewScreen.PlaneShop, true);
            });
        
        levelCanvas.Show();

    }

    public void SnapToLevel(int level)
    {
        // Clamps to the last valid marker and stage: level 12 with 10 positions and 20 stages
        // centers on index 9.
        level = Mathf.Min(new int[] {level, levelPositions.Length - 1, DataManager.Instance.gameLevels.Length - 1});
        RectTransform pos = levelPositions[level];
        scrollRect.CenterToItem(pos);
    }

    public void OpenPreItemShop(PreItem item)
    {
        preItemShopPanel.UpdateView(item);
    }


    private void DisplayGift()
    {
        // Runs only after at least one win; resetting winCount makes one gift appear per batch of
        // wins.
        if (PlayerPrefsManager.winCount <= 0)
        {
            return;
        }

        if (giftPositions.Length <= 0)
        {
            return;
        }

        PlayerPrefsManager.winCount = 0;

        Transform giftPos = giftPositions[0];
        float currMagnitude = float.PositiveInfinity;
        Vector3 center = new Vector3(0.5f, 0.5f, 0f);

        // Picks the gift position whose viewport point is closest to the screen center (0.5, 0.5),
        // comparing squared distances.
        foreach (Transform pos in giftPositions)
        {
            float tempM = (Camera.main.WorldToViewportPoint(pos.position) - center).sqrMagnitude;
            if (tempM < currMagnitude)
            {
                currMagnitude = tempM;
                giftPos = pos;
            }
        }

        Instantiate(giftPrefab, giftPos, false);

    }

    private void DisplayPlaneThumb(int level, bool unlock)
    {
        // Clamped as in SnapToLevel; an unavailable stage recurses to the previous one, without
        // animation, until an available stage or index 0 is reached.
        level = Mathf.Min(new int[] { level, levelPositions.Length - 1, DataManager.Instance.gameLevels.Length - 1 });
        if (level != 0 && !level.isLevelAvailable())
        {
            DisplayPlaneThumb(level - 1, false);
            return;
        }

        // For a new unlock the marker starts on the previous stage and moves along a one-second
        // path to the current one; the last position is placed directly instead.
        if (unlock && level < levelPositions.Length - 1)
        {
            RectTransform prevPos = levelPositions[level - 1];
            RectTransform currPos = levelPositions[level];
            this.planeThumb.transform.position = prevPos.position;
            this.planeThumb.transform.DOPath(new Vector3[]{prevPos.position, currPos.position}, 1, PathType.CatmullRom,
                PathMode.TopDown2D).Restart();
        }
        else
        {
            RectTransform pos = levelPositions[level];
            this.planeThumb.transform.position = pos.position;
        }
    }

    public void ShowTutorial(System.Action<Vector3> pointButton)
    {
        StartCoroutine(WaitTilFinish(pointButton));
    }

    private IEnumerator WaitTilFinish(System.Action<Vector3> pointButton)
    {
        // If Awake has not yet stored the first button, waits one second once before using it.
        if (firstLevelButton == null)
        {
            yield return new WaitForSeconds(1);
        }

        Button[] allButtons = FindObjectsOfType<Button>();
        foreach (var button in allButtons)
        {
            // Buttons are matched by instance ID; all others are disabled through their
            // CanvasGroup when they have one, otherwise directly.
            if (button.GetInstanceID() == firstLevelButton.GetInstanceID())
            {
                button.onClick.AddListener(OnEndTutorial);
            }   
            else
            {
                CanvasGroup canvasGroup = button.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                {
                    canvasGroup.interactable = false;
                }
                else
                {
                    button.interactable = false;
                }
            }
        }
        
        // The caller receives the first stage button's world position, e.g. to place a pointer.
        pointButton(firstLevelButton.transform.position);
    }
    
    public void OnEndTutorial()
    {
        // The listener is removed so later clicks on the first stage do not end the tutorial
        // again.
        firstLevelButton.onClick.RemoveListener(OnEndTutorial);

        // Every button found is made interactable through the same CanvasGroup-or-button choice
        // used to lock it, and the walkthrough is then told to advance.
        Button[] allButtons = FindObjectsOfType<Button>();
        foreach (var button in allButtons)
        {
            CanvasGroup canvasGroup = button.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.interactable = true;
            }
            else
            {
                button.interactable = true;
            }
        }
        
        SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnNextStepWalkthrough);
    }
}
