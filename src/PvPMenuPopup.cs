using UnityEngine;

public class PvPMenuPopup : MonoBehaviour {
    
    public UnityEngine.UI.Button[] buttons;
    public UIController uiController;
    public GameObject loading;

    private void OnEnable()
    {
        loading.SetActive(true);

        foreach (UnityEngine.UI.Button b in buttons)
        {
            b.interactable = false;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            InfoPopup pop = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
            pop.Show(string.Empty, I2.Loc.ScriptLocalization.no_internet, null, null, () =>
            {
                uiController.Hide();
            });
        }
        else
        {
            LeaderboardManager.Instance.CurrentUserName(name =>
            {
                if (string.IsNullOrEmpty(name))
                {
#if !UNITY_IOS
                    string serviceName = "Google Play Games";
#else
                string serviceName = "Game Center";
#endif
                    InfoPopup pop = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                    pop.Show(string.Empty,
                        "You need to connect to " + serviceName + " to use this feature",
                        () =>
                            LeaderboardManager.Instance.Authenticate(success => { OnEnable(); }),
                        "Connect");
                    return;
                }
                
                foreach (UnityEngine.UI.Button b in buttons)
                {
                    b.interactable = true;
                }
                
                loading.SetActive(false);
            });
        }
    }
}
