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
    // Seconds (unscaled) of the hide animation before the object is switched off; the panel's own
    // coroutines run on until then.
    public float hideDuration;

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
        if (hideDuration > 0 && gameObject.activeInHierarchy)
            StartCoroutine(HideAfterAnimation());
        else
            gameObject.SetActive(false);
        onHide.Invoke();
        onVisionChange.Invoke(true);
    }

    private IEnumerator HideAfterAnimation()
    {
        yield return new WaitForSecondsRealtime(hideDuration);
        gameObject.SetActive(false);
    }
}
