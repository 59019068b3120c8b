/*
 * Central asset holding shared game configuration: gift tables, planes, enemies, levels, default
 * sprites and sounds, popup prefabs, and tuning numbers for power-ups, energy and gifts. Other
 * code reaches it through the singleton Instance, as MoneyGift does for currency sprites.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Data Manager")]
public class DataManager : SingletonScriptableObject<DataManager>
{
	public OnlineGift[]	onlineGifts;
	/// <summary>
	/// Typed as the abstract Giftable, so each entry can be any Giftable subclass such as
	/// MoneyGift.
	/// </summary>
	public Giftable[]		dailyGifts;
	public WinGift[]		winGifts;

	[Header("Invite")]
	public InviteGift[]		inviteGifts;
	public GameCurrency		inviteDailyReward;

	[Header("Airplane")]
	public PlayerPlane[]	playerPlanes;
	public Airplane[]		enemies;

	[Header("Powerup")]
	public PowerUpData		powerUps;

	[Header("Level")]
	public StageData[]		gameLevels;
	public EndlessData		endlessData;

	[Header("Default Value")]
	public CurrencySprite	currencySprites;
	public PreItemSprite 	preitemSprites;
	public StageBackgroundData enviroments;
	public PlayerName		playerName;

	[Header("Achievements")]
	public AchievementGroup[] achievements;
	public DailyQuest[]		 dailyQuests;

	[Header("Sounds")]
	public DefaultSound		 defaultSounds;

	[Header("Popup Prefab")]
	public GiftPopup		 giftPopupPrefab;
	public InfoPopup		 infoPopupPrefab;
	public DailyInAppPopup 	 dailyInAppPopupPrefab;

	[Header("PowerUp")]
	public float powerupAmmoDuration 	= 5f;
	public float powerupShieldDuration 	= 7f;
	public float powerupSkillDuration 	= 10f;
	public float powerupBoostDuration 	= 3f;
	public float powerupBoostValue 		= 5f;

	[Header("Energy")]
	public int maxEnergy = 20;
	public int energyDeltaSec = 180;
	public int energyCostNormal = 1;
	public int energyCostSpecial = 2;

	[Header("Gift")]
    public int videoGiftWinRequired 	= 1;
    public int dailyInviteMax 			= 20;
    public int endlessStarRequired 		= 48;
}
