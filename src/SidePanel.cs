using UnityEngine;

public class SidePanel : MonoBehaviour
{
    public GameObject healthItem;
    public GameObject ammoItem;
    
    // Start is called before the first frame update
    void Start()
    {
        // Item icons show only for pre-items the player applied before the run.
        healthItem.SetActive(PlayerPrefsManager.appliedPreItemHealth > 0);
        ammoItem.SetActive(PlayerPrefsManager.appliedPreItemAmmo > 0);
    }
}
