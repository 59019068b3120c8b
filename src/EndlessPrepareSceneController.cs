/*
 * Lets the player put one available plane into each of four team slots before starting an endless
 * run. Each slot's choice is kept in selectedPlaneIndexes as an index into the plane list, or -1
 * when the slot is empty. selectedMemberIndex is the slot that plane clicks edit. OnView rebuilds
 * the plane buttons and clears every choice. Play checks diamonds and energy through PlayerWallet
 * before it saves the choices and loads the Endless scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class EndlessPrepareSceneController : MonoBehaviour {
	public SceneController sceneController;
	public EndlessTeamMember[] members;
	public GameItem itemPrefab;
	public GameObject itemContainer;
	public Toggle supportToggle;
    public Button playButton;

	private int selectedMemberIndex;
	/// <summary>
	/// There are four slots, matching members 0 to 3; -1 marks a slot with no plane, and
	/// CheckPlayable needs at least one non-negative entry.
	/// </summary>
	private int[] selectedPlaneIndexes = new int[] {-1,-1,-1,-1};
	private List<GameItem> items = new List<GameItem>();

	public void OnView() {
        // Destroy takes effect later in the frame, so the old buttons are dropped from items by
        // replacing the list rather than by relying on the container's children.
        foreach (Transform child in itemContainer.transform) {
            Destroy(child.gameObject);
        }
        items = new List<GameItem>();
        PlayerPlane[] playerPlanes = SingletonScriptableObject<DataManager>.Instance.playerPlanes;
        for (int i = 0;i < playerPlanes.Length;i++) {
            SetUpItem(i);
        }
        selectedPlaneIndexes = new int[]{-1,-1,-1,-1};
        selectedMemberIndex = 0;
		foreach (GameItem item in items) item.isHighlight = false;
		foreach (EndlessTeamMember member in members) member.itemImage.gameObject.SetActive(false);
        // Slot 2 opens once the best level reached is at least 9, and slot 3 once the extra member
        // has been bought; SelectMember applies the same checks.
        if (PlayerPrefsManager.playerMaxLevel >= 9) {
			members[2].isUnavailable = false;
        } else {
			members[2].isUnavailable = true;
        }
        if (PlayerPrefsManager.extraMember) {
			members[3].isUnavailable = false;
        } else {
			members[3].isUnavailable = true;
        }
        UpdateList(0);
        // Puts the saved airplane into slot 0, which UpdateList(0) has just made current.
        TogglePlane(PlayerPrefsManager.selectedAirplane);
	}

    private void SetUpItem(int index) {
        PlayerPlane[] planes = SingletonScriptableObject<DataManager>.Instance.playerPlanes;
        GameItem newItem = Instantiate<GameItem>(itemPrefab);
        newItem.itemImage.sprite = planes[index].thumb;

        PlaneSpec planeData = PlayerPrefsManager.playerPlaneDataList[index];
        // Only available planes get a click listener; the others are shown as unavailable and
        // cannot be picked by clicking.
        switch (planeData.state) {
            case PlaneSpec.PlayerPlaneState.Available:
                newItem.isUnavailable = false;
                // index is captured per call, so each button toggles its own plane.
                newItem.GetComponent<Button>().onClick.AddListener(()=> { 
                    TogglePlane(index); 
                });
                break;
            default:
                newItem.isUnavailable = true;
                break;
        }
        newItem.transform.SetParent(itemContainer.transform, false);
        items.Add(newItem);
    }

    private void TogglePlane(int index) {
        int prevIndex = selectedPlaneIndexes[selectedMemberIndex];

        // Clicking the plane the current slot already holds clears that slot.
        if (prevIndex == index) {
            items[prevIndex].isHighlight = false;
            selectedPlaneIndexes[selectedMemberIndex] = -1;
            members[selectedMemberIndex].itemImage.gameObject.SetActive(false);
        } else {
            if (prevIndex >= 0) {
                GameItem prevItem = items[prevIndex];
                prevItem.isHighlight = false;
            }
            GameItem selectedItem = items[index];
            selectedItem.isHighlight = true;

            // A plane can sit in only one slot, so any other slot holding it is emptied first.
            // Example: if slot 0 holds plane 2 and slot 1 picks plane 2, slot 0 becomes -1 and its
            // image is hidden.
            for (int i = 0;i < selectedPlaneIndexes.Length;i++) {
                int planeIndex = selectedPlaneIndexes[i];
                if (planeIndex == index) {
                    selectedPlaneIndexes[i] = -1;
                    members[i].itemImage.gameObject.SetActive(false);
                }
            }
            selectedPlaneIndexes[selectedMemberIndex] = index;
            members[selectedMemberIndex].itemImage.sprite = selectedItem.itemImage.sprite;
            members[selectedMemberIndex].itemImage.gameObject.SetActive(true);
        }
        playButton.interactable = CheckPlayable();
	}

	public void SelectMember(int index) {
		// Reselecting the current slot does nothing.
		if (selectedMemberIndex == index) return;
        // Below level 9, selecting slot 2 is refused without any message.
        if (index == 2) {
            if (PlayerPrefsManager.playerMaxLevel >= 9) {
            } else {
                return;
            }
        }
        if (index == 3) {
            if (!PlayerPrefsManager.extraMember) {
                // The first time, slot 3 costs 100 diamonds; only if the wallet allows it are the
                // diamonds taken and logged, and the slot unlocked and selected.
                PlayerWallet.RequestBalance(GameCurrencyType.Diamond, 100, sceneController, (isAllowed)=> {
                    if (isAllowed == false) return;

                    PlayerPrefsManager.AddMoney(GameCurrencyType.Diamond, 100, -1);
                    SingletonObject<GameAnalytics>.Instance.LogSpentVirtualCurrency("buy_endless_member_4", GameCurrencyType.Diamond.ToString(), 100);
                    PlayerPrefsManager.extraMember = true;
                    members[3].isUnavailable = false;
                    UpdateList(index);
                });
            } else {
                UpdateList(index);
            }
        } else {
            UpdateList(index);
        }
        
	}

	private void UpdateList(int index) {
		foreach (EndlessTeamMember member in members) {
			member.isSelected = false;
		}
		EndlessTeamMember selectedMember = members[index];
		selectedMember.isSelected = true;
		
		// The old slot's plane highlight is cleared before selectedMemberIndex changes, and the
		// new slot's plane is highlighted after, so only the current slot's plane shows as
		// highlighted.
		int prevPlaneIndex = selectedPlaneIndexes[selectedMemberIndex];
		if (prevPlaneIndex >= 0) {
			items[prevPlaneIndex].isHighlight = false;
		}
		selectedMember.isSelected = true;
		selectedMemberIndex = index;
		int planeIndex = selectedPlaneIndexes[selectedMemberIndex];
		if (planeIndex >= 0) {
			items[planeIndex].isHighlight = true;
		}
	}

	public void Play() {
		// With the support toggle on, a balance of 5 diamonds is checked first, and CheckEnergy is
		// then told to start from the high score.
		if (supportToggle.isOn) {
            PlayerWallet.RequestBalance(GameCurrencyType.Diamond, 5, sceneController, (isAllowed)=> {
                if (!isAllowed) return;
                CheckEnergy(true);
            });
		} else {
            CheckEnergy(false);
		}
	}

    // The 5 diamonds and the start-from-high-score flag are charged only once the energy is allowed too.
    private void CheckEnergy (bool fromHighScore){
        int energyCost = SingletonScriptableObject<DataManager>.Instance.energyCostNormal;
        PlayerWallet.RequestBalance(GameCurrencyType.Energy, energyCost, sceneController, (isAllowed)=> {
            if (isAllowed == false) return;

            PlayerPrefsManager.startFromHighScore = fromHighScore;
            if (fromHighScore) {
                PlayerPrefsManager.AddMoney(GameCurrencyType.Diamond, 5, -1);
				SingletonObject<GameAnalytics>.Instance.LogSpentVirtualCurrency("endless_start_from_high_score", GameCurrencyType.Diamond.ToString(), 5);
            }
            PlayerPrefsManager.selectedPlaneIndexes = selectedPlaneIndexes;
            PlayerPrefsManager.AddMoney(GameCurrencyType.Energy, energyCost, -1);
            sceneController.LoadScene("Endless");
        });
    }

	bool CheckPlayable() {
		foreach (int index in selectedPlaneIndexes) {
			if (index >= 0) return true;
		}
		return false;
	}

    /// <summary>
    /// Clears all slot choices and highlights as OnView does, but keeps the plane buttons and slot
    /// unlocks; playButton is not updated here.
    /// </summary>
    public void Reset() {
        selectedPlaneIndexes = new int[]{-1,-1,-1,-1};
        selectedMemberIndex = 0;
        foreach (GameItem item in items) item.isHighlight = false;
        foreach (EndlessTeamMember member in members) member.itemImage.gameObject.SetActive(false);
    }
}
