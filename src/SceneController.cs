/*
 * Base scene controller for scene loading, the back key and popup tracking. LoadScene starts one
 * async load per controller and holds activation until progress reaches 0.9, pauseLoadScene is
 * false and the loading popup reports done. Popups announced through OnNewPopupShow are kept
 * newest-first, so Escape closes the latest active one. With none open, Escape goes to
 * OnPhysicalBackClicked. Subclasses override Awake and OnDestroy and must call the base versions
 * to keep the popup listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{
    public LoadingPopup loadingPopupPrefab;
    /// <summary>
    /// Set on the first LoadScene and never cleared, so later LoadScene calls on the same
    /// controller are ignored.
    /// </summary>
    private AsyncOperation asyncOperation;
    private LoadingPopup loadingPopup;
    /// <summary>
    /// True while Loading runs; the Escape key is ignored during that time.
    /// </summary>
    private bool loading;
    [SerializeField] public List<GameObject> popups;
    public bool disableBack;
    /// <summary>
    /// Subclasses set this to hold the load both before and after progress reaches 0.9.
    /// </summary>
    protected bool pauseLoadScene;
    public bool allowNotify = true;

    public void LoadScene(string name)
    {
        if (asyncOperation != null)
            return;
        
        asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
        asyncOperation.allowSceneActivation = false;
        loadingPopup = Instantiate(loadingPopupPrefab);
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        loading = true;
        // With allowSceneActivation false, Unity stops progress at 0.9, so this loop ends when
        // loading is done but not yet activated.
        while (asyncOperation.progress < 0.9f)
        {
            if (pauseLoadScene)
            {
                yield return new WaitUntil(() => !pauseLoadScene);
            }
            loadingPopup.UpdateProgress(asyncOperation.progress);
            yield return null;
        }
        if (pauseLoadScene)
        {
            yield return new WaitUntil(() => !pauseLoadScene);
        }
        // Activation waits for the popup's own loadingDone so its animation can finish.
        yield return new WaitUntil(() => loadingPopup.loadingDone);
        loading = false;
        asyncOperation.allowSceneActivation = true;
    }

    public void UnloadScene()
    {
        UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(UnityEngine.SceneManagement.SceneManager.GetActiveScene());
    }

    [EnumAction(typeof(QuickViewScreen))]
    public virtual void QuickGoToScreen(int screen)
    {
        // Int overload so UI events can pass a QuickViewScreen value; it never animates.
        QuickGoToScreen((QuickViewScreen) screen, false);
    }

    public virtual void QuickGoToScreen(QuickViewScreen screen, bool animated)
    {
        if (screen == QuickViewScreen.None)
            return;
        // The target screen is stored for the Menu scene to read after it loads; None does
        // nothing.
        PlayerPrefsManager.quickViewScreen = screen;
        LoadScene("Menu");
    }

    protected virtual void Awake()
    {
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnNewPopupShow, OnNewPopupShow);
        SingletonObject<EventDispatcher>.Instance.RegisterListener(EventID.OnNewPopupHide, OnNewPopupHide);
    }

    protected virtual void OnDestroy()
    {
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnNewPopupShow, OnNewPopupShow);
        SingletonObject<EventDispatcher>.Instance.RemoveListener(EventID.OnNewPopupHide, OnNewPopupHide);
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(loading || disableBack)
                return;
                
            bool noPopupActive = true;
            // Only the first active popup in the list is closed per key press. Popups with a
            // UIController use its Hide, others are just deactivated.
            foreach (GameObject p in popups)
            {
                if (p.activeInHierarchy)
                {
                    UIController uiController = p.GetComponent<UIController>();
                    if (uiController)
                    {
                        uiController.Hide();
                    }
                    else
                    {
                        p.SetActive(false);
                    }
                    noPopupActive = false;
                    break;
                }
            }

            if (noPopupActive)
            {
                OnPhysicalBackClicked();
            }
        }
    }

    protected virtual void OnPhysicalBackClicked()
    {
       
    }

    protected virtual void OnNewPopupShow(object o)
    {
        var popup = (GameObject) o;
        if(popup != null)
            popups.Insert(0, popup);
    }

    protected virtual void OnNewPopupHide(object o)
    {
        var popup = (GameObject) o;
        if(popup != null)
            popups.Remove(popup);
    }
}
