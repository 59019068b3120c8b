/*
 * Runs endless mode as an unending chain of stages. BuildLoop shuffles a set number of begin and
 * middle stages and appends the next boss stage in rotation. FinishGame either moves to the next
 * stage, rebuilding the loop whenever the index wraps, or, when the active plane has no health
 * left, switches to the next selected plane that still has health and ends the run only when none
 * does. Selected planes are created once in Awake, each with a button item, and get gun upgrades
 * through UpgradeGun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class EndlessSceneController : MainPlaySceneController {

	public EndlessPausePopup pausePanel;
	public UIController endPanel;
	public Text waveText;
	public GameItem itemPrefab;
	public GameObject itemContainer;
	public UIController prepareCanvas;
	public Animator cloud;

	private List<StageData> levels = new List<StageData>();
	private int indexLevel = 0;
	private bool hasStart = false;
	/// <summary>
	/// -1 means no plane is active yet, so the first ChangePlane call never matches it.
	/// </summary>
	private int indexPlaneItem = -1;
	/// <summary>
	/// Index into the boss stage list; BuildLoop advances it and wraps it to 0 after the last
	/// entry.
	/// </summary>
	private int bossIndex = 0;

	private List<Player> planes = new List<Player>();
	private List<GameItem> items = new List<GameItem>();

	protected override void Awake () {
		base.Awake ();
		// The loop has to exist here because the first background is read from levels[0].
		BuildLoop ();
        LevelEnviroment env = SingletonScriptableObject<DataManager>.Instance.enviroments[levels[0].diffs[0].background];
        gameController.background.texture = env.background;
        gameController.cloudEff.SetActive(env.hasCloud);

        PlayerPrefsManager.appliedPreItemSupport = 0f;

        // A negative index marks an empty slot. It still gets a disabled item and a placeholder
        // Player, so planes and items keep the same indexes as selectedPlaneIndexes.
        for (int i = 0; i < PlayerPrefsManager.selectedPlaneIndexes.Length; ++i)
        {
            int planeIndex = PlayerPrefsManager.selectedPlaneIndexes[i];
            SetUpItem(i, planeIndex);
            if (planeIndex < 0)
            {
                planes.Add(new Player());
            }
            else
            {
                Player player = gameController.playerController.GeneratePlayer(planeIndex);
                planes.Add(player);
                player.ReturnToPool();
            }
        }

        gameController.playerController.onUpdatePower += UpgradeGun;

        // Activates the first filled slot. forceChange is needed because hasStart is still false
        // before StartGame.
        for (int i = 0; i < PlayerPrefsManager.selectedPlaneIndexes.Length; ++i)
        {
            int planeIndex = PlayerPrefsManager.selectedPlaneIndexes[i];
            if (planeIndex >= 0)
            {
                ChangePlane(i, true);
                break;
            }
        }

        if (PlayerPrefsManager.startFromHighScore) {
			gameController.playerController.player.score = PlayerPrefsManager.endlessScore;
		}
	}

	protected override void OnDestroy () {
		base.OnDestroy ();
		gameController.playerController.onUpdatePower -= UpgradeGun;
	}

	public override void StartGame ()
    {
		base.StartGame ();
		hasStart = true;
		if (levels.Count == 0) {
			BuildLoop ();
		} else if (indexLevel % levels.Count == 0 && indexLevel > 0) {
			BuildLoop ();
		}
		EndlessData data = SingletonScriptableObject<DataManager>.Instance.endlessData;
		StartCoroutine (StartingGame (data.deltaLevelTime));
	}

	private IEnumerator StartingGame (float delay) {
		// Modulo maps the ever-growing stage index into the current loop.
		int realIndex = indexLevel % levels.Count;
		var stage = levels[realIndex].diffs [0];
		// From the second stage on, the cloud transition plays and the background changes between
		// two 5-second waits.
		if (indexLevel > 0) {
			cloud.SetTrigger ("activate");
			yield return new WaitForSeconds (5.0f);
			var env = SingletonScriptableObject<DataManager>.Instance.enviroments[stage.background];
			gameController.background.texture = env.background;
			gameController.cloudEff.SetActive(env.hasCloud);
			yield return new WaitForSeconds (5.0f);
		}
		waveText.text = string.Format ("WAVE {0}", indexLevel + 1);
		waveText.gameObject.SetActive (true);
		yield return new WaitForSeconds (delay);
		waveText.gameObject.SetActive (false);
		gameController.StartGame (
			indexLevel,
			stage.waves,
			SingletonScriptableObject<DataManager>.Instance.enviroments [stage.background],
			stage.enemies
		);
	}

	public override void FinishGame (bool canRevive) {
		float remainPercentHP = gameController.playerController.RemainPercentPlayerHP ();
        // Zero HP ends the active plane. A stage cleared with HP left moves on to the next stage.
        if (remainPercentHP <= 0f) {
			int changeIndex = -1;
			for (int i = 0; i < PlayerPrefsManager.selectedPlaneIndexes.Length; ++i) {
				int planeIndex = PlayerPrefsManager.selectedPlaneIndexes[i];
				if (planeIndex >= 0 && planes[i].healthPoint > 0f) {
					changeIndex = i;
					break;
				}
			}
			if (changeIndex == -1) {
				StartCoroutine (ShowEndPanelAfterSecond (2.0f));
			} else {
				ChangePlane (changeIndex);
			}
		} else {
			indexLevel++;
			StartGame();
		}
	}

	private void BuildLoop () {
		levels = new List<StageData> ();
		var data = SingletonScriptableObject<DataManager>.Instance.endlessData;
		// Ordering by random keys shuffles the list, and Take keeps the configured count, or all
		// of them if fewer exist.
		System.Random rnd = new System.Random();
		levels.AddRange (data.beginLevels
			.OrderBy(x => rnd.Next())
			.Take(data.beginTotal));
		levels.AddRange(data.middleLevels
			.OrderBy(x => rnd.Next())
			.Take (data.middleTotal));
		levels.Add(data.bossLevels[bossIndex]);
		bossIndex = bossIndex == data.bossLevels.Length - 1 ? 0 : bossIndex + 1;
	}

	public override void PauseGame () {
		lock(this) {
			if (gameController.gameEnded) {
				return;
			}
			// A timeScale of 0 means the game is already paused, so a second pause request is
			// ignored.
			if (Time.timeScale == 0.0f) {
				return;
			}
			Time.timeScale = 0.0f;

			pausePanel.UpdateView ();
			pausePanel.GetComponent<UIController>().Show ();
		}
	}

	public void Replay () {
		prepareCanvas.Show();
	}

	public void Back () {
		LoadScene("Menu");
	}

	private void SetUpItem (int index, int planeIndex) {
		PlayerPlane[] planes = SingletonScriptableObject<DataManager>.Instance.playerPlanes;
		GameItem item = Instantiate(itemPrefab);
        if (planeIndex < 0) {
            item.itemImage.gameObject.SetActive(false);
            item.isUnavailable = true;
        } else {
            item.itemImage.gameObject.SetActive(true);
            item.itemImage.sprite = planes[planeIndex].thumb;
            item.isUnavailable = false;
            // The lambda captures this slot's index, so each button switches to its own plane.
            item.GetComponent<Button>().onClick.AddListener(() => {
                ChangePlane(index);
            });
        }
		item.transform.SetParent (itemContainer.transform, false);
		items.Add(item);
	}

	private void ChangePlane (int index, bool forceChange = false) {
		if (indexPlaneItem == index) {
			return;
		}
		// Before the first stage starts, taps are ignored unless the change is forced from Awake.
		if (!hasStart && !forceChange) {
			return;
		}
		gameController.playerController.ChangePlayer(planes[index]);
		if (indexPlaneItem >= 0) {
			items[indexPlaneItem].isHighlight = false;
			// A dead plane's item is marked unavailable and loses its click handler once play
			// switches away from it.
			if (planes[indexPlaneItem].healthPoint <= 0.0f) {
				items[indexPlaneItem].isUnavailable = true;
				items[indexPlaneItem].GetComponent<Button>().onClick.RemoveAllListeners();
			}
		}
		items[index].isHighlight = true;
		indexPlaneItem = index;
	}

	private IEnumerator ShowEndPanelAfterSecond (float sec) {
		// Freezes gameplay; WaitUntil and WaitForSecondsRealtime below still finish at timeScale
		// 0.
		Time.timeScale = 0f;
		// The end sequence holds until the pause panel is closed.
		yield return new WaitUntil(() => {
			return !pausePanel.gameObject.activeInHierarchy;
		});
		gameController.playerController.OnGameFinish ();
		yield return new WaitForSecondsRealtime (sec);
		gameController.playerController.HidePlayer (() => {
			EndlessEndPopup endlessEndPopup = endPanel.gameObject.GetComponent<EndlessEndPopup>();

			PlayerPlane plane = SingletonScriptableObject<DataManager>.Instance.playerPlanes[PlayerPrefsManager.selectedAirplane];
			PlaneSpec planeSpec = PlayerPrefsManager.playerPlaneDataList [PlayerPrefsManager.selectedAirplane];
			// bonusPoint is a percentage: 20 gives 0.2, so 150 collected gold pays FloorToInt(150
			// × 1.2) = 180.
			float bonusGold = plane.levels [planeSpec.currentLevel].bonusPoint / 100f;
			endlessEndPopup.UpdateView (
				gameController.playerController.player.score,
				gameController.killedCount,
				gameController.enemyTotal,
				Mathf.FloorToInt(gameController.playerController.goldCollected * (1f + bonusGold)), 
				gameController.playerController.goldCollected);
			endPanel.Show ();
		});
	}

	private void UpgradeGun (int upgradeDelta) {
		for (int i = 0; i < PlayerPrefsManager.selectedPlaneIndexes.Length; ++i) {
            int planeIndex = PlayerPrefsManager.selectedPlaneIndexes[i];
            if (planeIndex >= 0) {
                PlayerPlane plane = SingletonScriptableObject<DataManager>.Instance.playerPlanes[planeIndex];
                PlaneSpec planeSpec = PlayerPrefsManager.playerPlaneDataList[planeIndex];
                PlaneLevel planeLevel = plane.levels[planeSpec.currentLevel];
                // Bullets are set to the level's base count plus the delta rather than added, so
                // each call replaces the previous upgrade.
                planes[i].bulletCount = planeLevel.bulletCount + upgradeDelta;
            }
        }
	}
}
