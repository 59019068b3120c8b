using UnityEngine;
using UnityEngine.Events;

// An on/off button: Toggle (its click) flips it and reports the new state; SetSelected only shows a state.
public class UIToggle : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

    public bool isSelected { get; private set; }

    public void SetSelected(bool selected)
    {
        isSelected = selected;
        if (onObject != null)
            onObject.SetActive(selected);
        if (offObject != null)
            offObject.SetActive(!selected);
    }

    public void Toggle()
    {
        SetSelected(!isSelected);
        onValueChanged.Invoke(isSelected);
    }
}
