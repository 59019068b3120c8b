/*
 * Runs a step-by-step UI tutorial by raising one element at a time above a dimming shadow panel
 * and parking a pointer effect on it. The step is held in the static check_Step_tutorial and saved
 * to PlayerPrefs under that name after each advance, so a restart resumes from it. Each button
 * handler acts only at its own step: it lowers the element just finished, raises the next to
 * sorting order 41 over the panel's 40, moves the effect with Set_Poss_obj_Tut_Eff and advances
 * the step by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutController : MonoBehaviour
{
    /// <summary>
    /// Shared step number; it stays 0 until Start loads or sets it, and no handler acts at 0.
    /// </summary>
    public static int check_Step_tutorial;
    /// <summary>
    /// Latest controller; Awake replaces any earlier one.
    /// </summary>
    public static TutController _tutorial;

    /// <summary>
    /// Current copy of obj_Tut_Eff. Set_Poss_obj_Tut_Eff toggles its children 1 and 2 against each
    /// other, and steps 14 and 15 rescale child 0.
    /// </summary>
    private GameObject obj_crr_obj_Tut_Eff;

    public GameObject obj_shadowPanel;
    public GameObject obj_PlaneThumb;
    public GameObject obj_Level_1;
    public GameObject obj_PanelMission;
    public GameObject obj_Item_Support;
    public GameObject obj_Item_Health;
    public GameObject obj_Item_Ammo;
    public GameObject obj_Item_Skill;
    public GameObject obj_Plane_Upgrade;
    public GameObject obj_Upgrade;
    public GameObject obj_PanelInfoUpgrad;
    public GameObject obj_Tut_Eff;
    public GameObject obj_Player1;
    public GameObject obj_Player2;
    public GameObject obj_Player3;
    public GameObject obj_Player4;
    public GameObject obj_Thumb;
    public GameObject btn_DaiGif;
    public GameObject btn_CollectDailyGift;
    public GameObject btn_CloseDailyGift;
    public GameObject btn_Campaign;
    public GameObject btn_Easy;
    public GameObject btn_Play_Game;
    public GameObject btn_BackMap;
    public GameObject btn_Upgrade;

    public Transform trs_parentDailyGiftItem_1;
    private void Awake()
    {
        // A scene load brings a new controller with that scene's objects; the one kept from the last
        // load points at destroyed objects, so it goes.
        if (_tutorial != null && _tutorial != this)
            Destroy(_tutorial.gameObject);
        _tutorial = this;
    }

    void Start()
    {
        Application.DontDestroyOnLoad(this.gameObject);
        // A saved key means the tutorial was started before; only step 14 resumes visibly. At the
        // other steps with a button here (up to 11, 15, 16) the effect is made unplaced, and that
        // button moves it on.
        if (PlayerPrefs.HasKey("check_Step_tutorial"))
        {
            check_Step_tutorial = PlayerPrefs.GetInt("check_Step_tutorial");
            if (check_Step_tutorial < 12 || check_Step_tutorial == 15 || check_Step_tutorial == 16)
                obj_crr_obj_Tut_Eff = Instantiate(obj_Tut_Eff);
            Show_After_mainPlay();
        }
        else
        {
            EnableObject();
        }
    }
    /// <summary>
    /// Shows child i, hides child j, then puts the effect under go with a zero local position so it
    /// sits on go's pivot; a caller that needs an offset sets localPosition afterwards, as
    /// Btn_CloseDailyGift does.
    /// </summary>
    public void Set_Poss_obj_Tut_Eff(GameObject go, int i, int j)
    {
        // Needs obj_crr_obj_Tut_Eff to have been instantiated first, as ShowBtnTut1, Start and
        // Show_After_mainPlay do, and to have at least three children.
        obj_crr_obj_Tut_Eff.transform.GetChild(i).gameObject.SetActive(true);
        obj_crr_obj_Tut_Eff.transform.GetChild(j).gameObject.SetActive(false);

        obj_crr_obj_Tut_Eff.transform.SetParent(go.transform);
        obj_crr_obj_Tut_Eff.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// First run: highlights the daily gift button and saves step 1, which also makes later runs
    /// take the resume path in Start.
    /// </summary>
    public void EnableObject()
    {
        ShowBtnTut1();
        check_Step_tutorial = 1;
        PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
    }
    public void ShowBtnTut1()
    {
        // The panel at 40 dims everything drawn below it; any canvas set to 41 shows above it.
        obj_shadowPanel.SetActive(true);
        obj_shadowPanel.GetComponent<Canvas>().sortingOrder = 40;
        btn_DaiGif.GetComponent<Canvas>().sortingOrder = 41;
        obj_crr_obj_Tut_Eff = Instantiate(obj_Tut_Eff);
        Set_Poss_obj_Tut_Eff(btn_DaiGif, 2, 1);
    }
    public void Btn_DailyGift()
    {
        if (check_Step_tutorial == 1)
        {
            btn_DaiGif.GetComponent<Canvas>().sortingOrder = 0;
            btn_CollectDailyGift.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_CollectDailyGift, 2, 1);
            // The gift item is lifted half a second later rather than at once.
            StartCoroutine(Delay_ShowGiftItem_1());
            check_Step_tutorial = 2;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    IEnumerator Delay_ShowGiftItem_1()
    {
        yield return new WaitForSeconds(0.5f);
        // Collect pressed in the meantime has put the item back below the shadow panel.
        if (check_Step_tutorial != 2)
            yield break;
        // overrideSorting lets this nested canvas use its own order instead of its parent's.
        trs_parentDailyGiftItem_1.GetChild(0).gameObject.GetComponent<Canvas>().overrideSorting = true;
        trs_parentDailyGiftItem_1.GetChild(0).gameObject.GetComponent<Canvas>().sortingLayerName = "UI";
        trs_parentDailyGiftItem_1.GetChild(0).gameObject.GetComponent<Canvas>().sortingOrder = 41;
    }
    public void Btn_Collect_DailyGift()
    {
        if (check_Step_tutorial == 2)
        {
            // Collect sends the item and its button back to 6, below the panel, and hands the
            // highlight to the close button.
            trs_parentDailyGiftItem_1.GetChild(0).gameObject.GetComponent<Canvas>().sortingOrder = 6;
            btn_CollectDailyGift.GetComponent<Canvas>().sortingOrder = 6;
            btn_CloseDailyGift.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_CloseDailyGift, 1, 2);

            check_Step_tutorial = 3;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);

        }
    }
    public void Btn_CloseDailyGift()
    {
        if (check_Step_tutorial == 3)
        {
            btn_CloseDailyGift.GetComponent<Canvas>().sortingOrder = 6;
            btn_Campaign.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_Campaign, 2, 1);
            // Offset applied after the reparent, replacing the zero position Set_Poss_obj_Tut_Eff
            // sets.
            obj_crr_obj_Tut_Eff.transform.localPosition = new Vector3(-180, 280, 0);
            check_Step_tutorial = 4;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Campaign()
    {
        if (check_Step_tutorial == 4)
        {
            btn_Campaign.GetComponent<Canvas>().sortingOrder = 0;
            obj_PlaneThumb.GetComponent<Canvas>().sortingOrder = 41;
            obj_Level_1.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(obj_Level_1, 2, 1);

            check_Step_tutorial = 5;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Level_1()
    {
        if (check_Step_tutorial == 5)
        {
            obj_PlaneThumb.GetComponent<Canvas>().sortingOrder = 3;
            obj_Level_1.GetComponent<Canvas>().sortingOrder = 3;
            btn_Easy.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_Easy, 1, 2);
            check_Step_tutorial = 6;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Easy()
    {
        if (check_Step_tutorial == 6)
        {
            btn_Easy.GetComponent<Canvas>().sortingOrder = 17;
            obj_PanelMission.GetComponent<Canvas>().sortingOrder = 41;
            // The effect stays hidden while the mission panel is raised; Delay_Finish_PanelMission
            // shows it again one second later on the support item.
            obj_crr_obj_Tut_Eff.SetActive(false);
            StartCoroutine(Delay_Finish_PanelMission());

            check_Step_tutorial = 7;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    /// <summary>
    /// Unlike Delay_ShowGiftItem_1, this does not check the step before acting.
    /// </summary>
    IEnumerator Delay_Finish_PanelMission()
    {
        yield return new WaitForSeconds(1f);
        obj_PanelMission.GetComponent<Canvas>().sortingOrder = 16;
        obj_Item_Support.GetComponent<Canvas>().sortingOrder = 41;
        obj_crr_obj_Tut_Eff.SetActive(true);
        Set_Poss_obj_Tut_Eff(obj_Item_Support, 2, 1);
    }
    /// <summary>
    /// Steps 7 to 10 go through the four item slots in order, each returned to 17 when the next one
    /// is raised.
    /// </summary>
    public void Btn_Item_Support()
    {
        if (check_Step_tutorial == 7)
        {
            obj_Item_Support.GetComponent<Canvas>().sortingOrder = 17;
            obj_Item_Health.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(obj_Item_Health, 2, 1);
            check_Step_tutorial = 8;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Item_Health()
    {
        if (check_Step_tutorial == 8)
        {
            obj_Item_Health.GetComponent<Canvas>().sortingOrder = 17;
            obj_Item_Ammo.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(obj_Item_Ammo, 2, 1);
            check_Step_tutorial = 9;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Item_Ammo()
    {
        if (check_Step_tutorial == 9)
        {
            obj_Item_Ammo.GetComponent<Canvas>().sortingOrder = 17;
            obj_Item_Skill.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(obj_Item_Skill, 2, 1);
            check_Step_tutorial = 10;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Item_Skill()
    {
        if (check_Step_tutorial == 10)
        {
            obj_Item_Skill.GetComponent<Canvas>().sortingOrder = 17;
            btn_Play_Game.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_Play_Game, 2, 1);
            check_Step_tutorial = 11;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    /// <summary>
    /// Step 12 hides the effect but leaves the shadow panel active. Show_After_mainPlay and
    /// Btn_BackMap act only at step 14, which no handler in this class sets.
    /// </summary>
    public void Btn_Play_Game()
    {
        if (check_Step_tutorial == 11)
        {
            btn_Play_Game.GetComponent<Canvas>().sortingOrder = 17;
            obj_crr_obj_Tut_Eff.SetActive(false);
            check_Step_tutorial = 12;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    /// <summary>
    /// Called from Start on a resumed run; only at a saved step of 14 does it raise the panel,
    /// create a fresh effect and point it at the back-to-map button.
    /// </summary>
    public void Show_After_mainPlay()
    {
        if (check_Step_tutorial == 14)
        {
            obj_shadowPanel.SetActive(true);
            obj_shadowPanel.GetComponent<Canvas>().sortingOrder = 40;
            btn_BackMap.GetComponent<Canvas>().sortingOrder = 41;
            obj_crr_obj_Tut_Eff = Instantiate(obj_Tut_Eff);
            Set_Poss_obj_Tut_Eff(btn_BackMap, 2, 1);
        }
    }
    public void Btn_BackMap()
    {
        if (check_Step_tutorial == 14)
        {
            btn_BackMap.GetComponent<Canvas>().sortingOrder = 3;
            obj_Upgrade.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(obj_Upgrade, 1, 2);
            // Child 0 is enlarged to 2 for the upgrade target and shrunk to 0.7 at the next step.
            obj_crr_obj_Tut_Eff.transform.GetChild(0).transform.localScale = new Vector3(2f, 2f, 2f);

            check_Step_tutorial = 15;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_TapToUpgrade()
    {
        if (check_Step_tutorial == 15)
        {
            obj_Upgrade.GetComponent<Canvas>().sortingOrder = 0;
            btn_Upgrade.GetComponent<Canvas>().sortingOrder = 41;
            Set_Poss_obj_Tut_Eff(btn_Upgrade, 1, 2);
            obj_crr_obj_Tut_Eff.transform.GetChild(0).transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

            check_Step_tutorial = 16;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
    }
    public void Btn_Upgrade()
    {
        // Final step: the panel and effect are hidden and 17 is saved, a step no handler here
        // matches, so later presses change nothing.
        if (check_Step_tutorial == 16)
        {
            btn_Upgrade.GetComponent<Canvas>().sortingOrder = 12;
            obj_shadowPanel.SetActive(false);
            obj_crr_obj_Tut_Eff.SetActive(false);

            check_Step_tutorial = 17;
            PlayerPrefs.SetInt("check_Step_tutorial", check_Step_tutorial);
        }
        
    }
    public void Btn_TaptoUpg()
    {
    }
    public void HlDelay(float timer)
    {

    }
    /// <summary>
    /// After timer seconds, sets the MeshRenderer on obj_Thumb's first child to sorting order 42,
    /// one above the 41 used for highlighted elements.
    /// </summary>
    IEnumerator Delayd(float timer)
    {
        yield return new WaitForSeconds(timer);
        obj_Thumb.transform.GetChild(0).transform.gameObject.GetComponent<MeshRenderer>().sortingOrder = 42;

    }
    public void Btn_ExitUpg()
    {
    }
}
