/*
 * Lights the mark only when the index is valid in both DataManager's planes and the saved specs,
 * the plane is Available and has a next level, and the money of that level's price type reaches
 * its value. Otherwise it hides the mark.
 */
using UnityEngine;

// The plane shop's mark that the viewed plane is owned and its next level is affordable.
public class UpgradeCheck : MonoBehaviour
{
    public GameObject mark;

    public bool canUpgrade { get; private set; }

    public void CheckPlane(int index)
    {
        canUpgrade = false;
        PlayerPlane[] planes = DataManager.Instance.playerPlanes;
        var specs = PlayerPrefsManager.playerPlaneDataList;
        if (index >= 0 && index < planes.Length && index < specs.Count)
        {
            PlaneSpec spec = specs[index];
            int next = spec.currentLevel + 1;
            // currentLevel 2 with three levels gives next 3, which is not below 3, so a plane at
            // its top level shows no mark.
            if (spec.state == PlaneSpec.PlayerPlaneState.Available && next < planes[index].levels.Length)
            {
                GameCurrency price = planes[index].levels[next].price;
                canUpgrade = PlayerPrefsManager.GetMoneyWithType(price.type) >= price.value;
            }
        }
        GameObject target = mark != null ? mark : gameObject;
        target.SetActive(canUpgrade);
    }
}
