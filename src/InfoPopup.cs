/*
 * Fills in and shows a popup panel. A null text falls back to a localized default, and an empty
 * text hides its label. Supplying a custom action shows the custom button and wires it to that
 * action. The panel's hide handler posts OnNewPopupHide, runs onHideAction and destroys this
 * object. Unless disableClose is set, the close button is shown, the custom button is also wired
 * to hide the panel, and OnNewPopupShow is posted.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InfoPopup : MonoBehaviour
{
    public UIController panel;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private MyButton customButton;

    [SerializeField]
    private Button closeButton;

    public void Show(string title = null, string description = null, Action customAction = null,
        string customButtonText = null, Action onHideAction = null, bool disableClose = false)
    {
        // Only null selects the default, so passing an empty string keeps that label hidden below.
        if (title == null) title = ScriptLocalization.congrat;
        if (description == null) description = ScriptLocalization.got_gift;
        if (customButtonText == null) customButtonText = ScriptLocalization.claim.ToUpper();
        titleText.text = title;
        descriptionText.text = description;

        titleText.gameObject.SetActive(title.Length > 0);
        descriptionText.gameObject.SetActive(description.Length > 0);

        if (customAction != null)
        {
            customButton.gameObject.SetActive(true);
            customButton.mainText.text = customButtonText;
            customButton.onClick.AddListener(() =>
            {
                customAction();
            });
        }
        else
        {
            customButton.gameObject.SetActive(false);
        }

        panel.onHide.AddListener(() =>
        {
            SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnNewPopupHide, panel.gameObject);
            if (onHideAction != null)
                onHideAction();
            Destroy(gameObject);
        });
        panel.Show();
        if (disableClose)
        {
            closeButton.gameObject.SetActive(false);
        }
        else
        {
            closeButton.gameObject.SetActive(true);
            // The custom button then runs customAction first and hides the panel second, in
            // listener order.
            customButton.onClick.AddListener(() =>
            {
                panel.Hide();
            });

            SingletonObject<EventDispatcher>.Instance.PostEvent(EventID.OnNewPopupShow, panel.gameObject);
        }
    }
}
