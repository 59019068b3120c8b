using UnityEngine;
using UnityEngine.UI;

// A skill button with a cooldown: ActiveAfter locks it and fills its progress image until it is ready.
public class ProgressButton : MonoBehaviour
{
    public Button button;
    public Image progressImage;

    private float duration;
    private float elapsed;

    public bool isReady
    {
        get { return elapsed >= duration; }
    }

    public void ActiveAfter(float seconds)
    {
        duration = Mathf.Max(0f, seconds);
        elapsed = 0f;
        Refresh();
    }

    private void Update()
    {
        if (elapsed >= duration)
            return;
        elapsed += Time.deltaTime;
        Refresh();
    }

    private void Refresh()
    {
        if (button == null)
            button = GetComponent<Button>();
        if (button != null)
            button.interactable = isReady;
        if (progressImage != null)
            progressImage.fillAmount = duration > 0f ? Mathf.Min(1f, elapsed / duration) : 1f;
    }
}
