using UnityEngine;

// Popup prefab type held by DataManager; nothing in the game opens it.
public class DailyInAppPopup : MonoBehaviour
{
}
