using System.Collections;
using UnityEngine;
using UnityEngine.Events;

// A screen or popup panel: Show and Hide switch its object and tell listeners.
public class UIController : MonoBehaviour
{
    public UnityEvent onShow = new UnityEvent();
    public UnityEvent onHide = new UnityEvent();
    // Invoked with true when the panel becomes hidden, false when it is shown.
    public UnityEvent<bool> onVisionChange = new UnityEvent<bool>();

    public bool isShowing
    {
        get { return gameObject.activeSelf; }
    }

    public void Show()
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
        onShow.Invoke();
        onVisionChange.Invoke(false);
    }

    public void Hide()
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(HideAfterAnimation());
        else
            gameObject.SetActive(false);
        onHide.Invoke();
        onVisionChange.Invoke(true);
    }

    // The hide animation plays on unscaled time before the object is switched off, so the panel's own
    // coroutines can finish what follows a Hide.
    private IEnumerator HideAfterAnimation()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        gameObject.SetActive(false);
    }
}
