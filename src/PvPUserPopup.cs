/*
 * Shows one PvP player's name, win count, points and the thumbnail of the plane at planeIndex in
 * DataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvPUserPopup : MonoBehaviour
{
    public Text nameText;
    public Text winText;
    public Text pointText;
    public Image planeThumb;

    public void UpdateView(PvPUser user)
    {
        nameText.text = user.name;
        winText.text = user.pvpWinCount.ToString();
        pointText.text = user.pvpPoint.ToString();
        // planeIndex must be a valid index into DataManager.playerPlanes.
        planeThumb.sprite = SingletonScriptableObject<DataManager>.Instance.playerPlanes[user.planeIndex].thumb;
    }
}
