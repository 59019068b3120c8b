using UnityEngine;
using UnityEngine.UI;

public class Btn_Skill : MonoBehaviour
{
    Button btn_Skill;

    // Start is called before the first frame update
    void Start()
    {
        // The delay applies only while the stored tutorial step is 12; otherwise the button is
        // left as it is.
        if (PlayerPrefs.HasKey("check_Step_tutorial") && PlayerPrefs.GetInt("check_Step_tutorial") == 12)
        {
            btn_Skill = gameObject.GetComponent<Button>();
            btn_Skill.interactable = false;
            StartCoroutine(Delay_OnBtn());
        }
    }

    /// <summary>
    /// After 9 seconds, re-enables the button and raises its Canvas to order 21. A Canvas must sit
    /// on this object.
    /// </summary>
    System.Collections.IEnumerator Delay_OnBtn()
    {
         yield return new WaitForSeconds(9);
        btn_Skill.interactable = true;
        gameObject.GetComponent<Canvas>().sortingOrder = 21;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
