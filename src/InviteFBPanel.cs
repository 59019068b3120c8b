/*
 * Shows a Facebook invite screen with two reward tracks. The achievement track counts every friend
 * ever invited (PlayerPrefsManager.inviteFriends) against the inviteTotal of each InviteGift, and
 * those gifts are claimed one at a time in order. The daily track pays inviteDailyReward for each
 * new friend invited, capped by dailyInviteMax against dailyInviteFriends. After login,
 * GetFBFriendsAfter pages through the Graph API and DisplayFBFriends builds one selectable row per
 * friend; InviteFBFriends then sends an app request for the selected rows, records who was
 * invited, shows the result and reruns OnEnable to refresh. items and facebookFriends are filled
 * together, so index i of one matches index i of the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Linq;
using DG.Tweening;

public class InviteFBItem : GameItem {
	public Button button;

}

[Serializable]
public struct FacebookFriend {
	public string id;
	public string name;
	public string avatar;
}

public class InviteFBPanel : MonoBehaviour {
	/// <summary>
	/// This is the number of friend rows shown per load and also the Graph API page size.
	/// </summary>
	private const int FB_MAX_INVITE_FRIENDS = 25;
	private const string FB_GRAPH_API_PATH_GET_FRIENDS = "/me/friends";
	private const string FB_GRAPH_API_PATH_GET_INVITABLE_FRIENDS = "/me/invitable_friends";
	private const string FB_PERMISION = "user_friends";
	private const string FB_INVITE_TEXT = "Come play this great game!";

	[Header("Achievement")]
	public MyButton achvReward;
	public Slider slider;
	public GameItem[] giftImages;
    public Button collectButton;

	[Header("Daily")]
	public GameObject loginPanel;
	public GameObject invitePanel;
	public Transform container;
    public Button inviteButton;
	
    public Text inviteCountText;
    public GameObject maxInvite;

    public GameItem dailyReward;
	public GameItem selectAllToggle;
	public GameItem itemPrefab;

    private int maxReward;

    private List<FacebookFriend> facebookFriends = new List<FacebookFriend>();
	private List<GameItem> items = new List<GameItem>();

	/// <summary>
	/// Runs each time the panel is shown; the achievement part needs no login, while the friend
	/// list and the daily part need one.
	/// </summary>
	void OnEnable() {
        //Achv
        UpdateAchvInviteRewardInfo();
        collectButton.interactable = CanCollect();
        //Daily
		if (FB.IsInitialized && FB.IsLoggedIn) {
            loginPanel.SetActive(false);
            collectButton.gameObject.SetActive(true);
            
            invitePanel.SetActive(true);
            inviteButton.gameObject.SetActive(true);
			// The friend query is asynchronous, so the two calls below act on the previous rows;
			// DisplayFBFriends resets the toggle and the invite info again once the data arrives.
			GetFBFriendsAfter(new List<object>());
            UpdateInviteInfo();
			UpdateSelectAllToggle();
            
        } else {
			if (!FB.IsInitialized) {
				FB.Init();
			}
            loginPanel.SetActive(true);
            collectButton.gameObject.SetActive(false);
            invitePanel.SetActive(false);
            inviteButton.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// receivedInviteReward is the index of the next unclaimed achievement gift; this expects
    /// CanCollect to be true, since that index is used directly on giftImages and inviteGifts.
    /// </summary>
    public void ReceiveInviteReward() {
        int rewardIndex = PlayerPrefsManager.receivedInviteReward;
        giftImages[rewardIndex].isUnavailable = true;
        giftImages[rewardIndex].isHighlight = false;
		InviteGift invite = SingletonScriptableObject<DataManager>.Instance.inviteGifts[rewardIndex];
		PlayerPrefsManager.AddMoney(invite.reward, 1);
        PlayerPrefsManager.receivedInviteReward = rewardIndex + 1;
        collectButton.interactable = CanCollect();
        UpdateAchvInviteRewardInfo();
    }

	void UpdateAchvInviteRewardInfo() {
        // maxReward becomes the number of gift tiers reached. Example: inviteTotal values of 5, 10
        // and 20 with 12 friends invited give maxReward 2.
        maxReward = 0;
        //newly received reward
        for (int i = 0; i < SingletonScriptableObject<DataManager>.Instance.inviteGifts.Length; i++) {
            InviteGift gift = SingletonScriptableObject<DataManager>.Instance.inviteGifts[i];
            if (PlayerPrefsManager.inviteFriends.Length >= gift.inviteTotal) {
                maxReward = i+1;
            }
        }
        //set gift status
        for (int i = 0; i < giftImages.Length; i++) {
            if (i < PlayerPrefsManager.receivedInviteReward) {
                giftImages[i].isUnavailable = true;
                giftImages[i].isHighlight = false;
            }else if (i < maxReward) {
                giftImages[i].isHighlight = true;
                giftImages[i].isUnavailable = false;
            }else {
                giftImages[i].isUnavailable = false;
                giftImages[i].isHighlight = false;
            }
        }
        //Update Achv info
		int displayIndex = Mathf.Clamp(PlayerPrefsManager.receivedInviteReward, 0, SingletonScriptableObject<DataManager>.Instance.inviteGifts.Length - 1);
		InviteGift inviteGift = SingletonScriptableObject<DataManager>.Instance.inviteGifts[displayIndex];
        achvReward.mainText.text = inviteGift.reward.value.ToFullNumberString();
		slider.value = PlayerPrefsManager.inviteFriends.Length;
	}

	public bool CanCollect() {
		return PlayerPrefsManager.receivedInviteReward < maxReward;
    }

	public void TryLoginFB() {
		if (!FB.IsInitialized) {
			// When the SDK is not yet initialized, login waits for the init callback.
			FB.Init(LoginFB);
		} else {
			LoginFB();
		}
	}

	void LoginFB() {
		List<string> permisions = new List<string>();
		permisions.Add(FB_PERMISION);
		// The panels switch only if login succeeded; a cancelled login leaves the login panel in
		// place.
		FB.LogInWithReadPermissions(permisions, result => {
			if (FB.IsLoggedIn) {
                loginPanel.SetActive(false);
                collectButton.gameObject.SetActive(true);
                inviteButton.gameObject.SetActive(true);
                invitePanel.SetActive(true);
                GetFBFriendsAfter(new List<object>());
                UpdateInviteInfo();
                UpdateSelectAllToggle();
			}
		});
	}

	public void InviteFBFriends() {
		List<string> selectedFriendIds = new List<string>();
		for (int i = 0; i < items.Count; i++) {
			GameItem item = items[i];
			if (item.isSelected) {
				// Row i maps to facebookFriends[i] because both lists are built in the same loop.
				selectedFriendIds.Add(facebookFriends[i].id);
			}
		}
		FB.AppRequest(FB_INVITE_TEXT, selectedFriendIds, null, null, null, null, null, result=>{
			if (result.Error != null && result.Error.Length > 0) {
                //not login
                InfoPopup errorPopup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                errorPopup.Show(string.Empty, result.Error);
                return;
			}
            
            //press close
            if (result.To == null) {
                OnEnable();
                return;
            }
            
			List<string> invitedList = new List<string>(result.To);
            //if invited nothing
            if (invitedList.Count == 0) {
                OnEnable();
                return;
            }
            //update invite achv
            HashSet<string> achvIdSet = new HashSet<string>(PlayerPrefsManager.inviteFriends);
            achvIdSet.UnionWith(invitedList);
            string[] newAchvList = new string[achvIdSet.Count];
            achvIdSet.CopyTo(newAchvList);
            PlayerPrefsManager.inviteFriends = newAchvList;
            //get daily reward
            HashSet<string> dailyIdSet = new HashSet<string>(PlayerPrefsManager.dailyInviteFriends);
            // The daily reward counts only ids not yet in dailyInviteFriends, capped by the
            // allowance that remains. Example: dailyInviteMax 10, 8 ids already stored and 5 new
            // ids give min(5, 2) = 2 rewards.
            IEnumerable<string> canInviteList =  invitedList.Except(dailyIdSet);
            int rewardCount =  Mathf.Min(canInviteList.Count(), SingletonScriptableObject<DataManager>.Instance.dailyInviteMax-PlayerPrefsManager.dailyInviteFriends.Length);
            rewardCount = Mathf.Max(rewardCount, 0);
            if (rewardCount > 0) {
                // The reward is wrapped in a new MoneyGift worth inviteDailyReward's value times
                // rewardCount and passed to a GiftPopup.
                MoneyGift gift = ScriptableObject.CreateInstance<MoneyGift>();
                gift.reward =  new GameCurrency(SingletonScriptableObject<DataManager>.Instance.inviteDailyReward.type, SingletonScriptableObject<DataManager>.Instance.inviteDailyReward.value*rewardCount);
                GiftPopup popup = Instantiate(SingletonScriptableObject<DataManager>.Instance.giftPopupPrefab);
                popup.Show(new Giftable[]{gift});
            } else if (PlayerPrefsManager.dailyInviteFriends.Length + canInviteList.Count() > SingletonScriptableObject<DataManager>.Instance.dailyInviteMax) {
                InfoPopup infoPopup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                infoPopup.Show(string.Empty, ScriptLocalization.invite_result_max);
            } else if (rewardCount < result.To.Count()) {
                InfoPopup infoPopup = Instantiate(SingletonScriptableObject<DataManager>.Instance.infoPopupPrefab);
                infoPopup.Show(string.Empty, ScriptLocalization.invite_result_duplicate);
            }
            

            // All invited ids, rewarded or not, go into the daily list, so none of them can earn a
            // daily reward again while the list holds them.
            dailyIdSet.UnionWith(invitedList);
            PlayerPrefsManager.dailyInviteFriends = dailyIdSet.ToArray();
            
            
            OnEnable();
		});
	}

	public void GetFBFriendsAfter(List<object> receivedFriends) {
		// Saved cursors resume where the last load stopped; an empty cursor starts from the first
		// page.
		string nextInvitablePaging = PlayerPrefsManager.nextInvitableFriends;
		string after = nextInvitablePaging.Length <= 0? string.Empty: string.Format("&after={0}", nextInvitablePaging);
		string query = string.Format("{0}?fields=id,name,picture&limit={1}{2}", FB_GRAPH_API_PATH_GET_INVITABLE_FRIENDS, FB_MAX_INVITE_FRIENDS, after);
		FB.API(query, HttpMethod.GET, result => {
			if (result.Error != null && result.Error.Length > 0) {
				//Error
				DisplayFBFriends(receivedFriends);
                return;
			}

			var dic = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
			receivedFriends.AddRange ((List<object>)dic ["data"]);
			if (dic.ContainsKey ("paging")) {
				// Stores the cursor for the next invitable page; without a paging entry, the next
				// load starts over.
				PlayerPrefsManager.nextInvitableFriends = (string)((Dictionary<string, object>)((Dictionary<string, object>)dic ["paging"]) ["cursors"]) ["after"];
			} else {
				PlayerPrefsManager.nextInvitableFriends = string.Empty;
			}

			// When invitable friends fill fewer than 25 rows, the rest is requested from
			// /me/friends. Example: 10 invitable friends lead to a request for 15 more.
			if (receivedFriends.Count < FB_MAX_INVITE_FRIENDS) {
				string nextFriendsPaging = PlayerPrefsManager.nextFriends;
				after = nextFriendsPaging.Length <= 0? string.Empty: string.Format("&after={0}", nextFriendsPaging);
				query = string.Format("{0}?fields=id,name,picture&limit={1}{2}", FB_GRAPH_API_PATH_GET_FRIENDS, FB_MAX_INVITE_FRIENDS - receivedFriends.Count, after);
				FB.API(query, HttpMethod.GET, resultFriends => {
					if (resultFriends.Error != null && resultFriends.Error.Length > 0) {
						//Error
						DisplayFBFriends(receivedFriends);
						return;
					}

					var friendsDic = Json.Deserialize (resultFriends.RawResult) as Dictionary<string, object>;
					receivedFriends.AddRange ((List<object>)friendsDic ["data"]);
					// total defaults to the number of rows received unless the response carries
					// summary.total_count.
					long total = receivedFriends.Count;
					if (friendsDic.ContainsKey("summary")) {
						var summary = (Dictionary<string, object>)friendsDic["summary"];
						if (summary.ContainsKey("total_count")) {
							total = (long)summary["total_count"];
						}
					}
					//Next page
					if ((receivedFriends.Count < FB_MAX_INVITE_FRIENDS && total >= FB_MAX_INVITE_FRIENDS) || (receivedFriends.Count == 0 && total > 0)) {
						PlayerPrefsManager.nextFriends = string.Empty;
						PlayerPrefsManager.nextInvitableFriends = string.Empty;
						GetFBFriendsAfter(receivedFriends);
						return;
					} else {
						if (friendsDic.ContainsKey("paging")) {
							PlayerPrefsManager.nextFriends = (string)((Dictionary<string, object>)((Dictionary<string, object>)friendsDic["paging"])["cursors"])["after"];
						} else {
							PlayerPrefsManager.nextFriends = string.Empty;
						}
						
						DisplayFBFriends(receivedFriends);
					}

				});
			} else {
				DisplayFBFriends(receivedFriends);
			}
		});
	}

	void DisplayFBFriends(List<object> friends) {
		foreach (Transform child in container) {
			Destroy(child.gameObject);
		}
		items = new List<GameItem>();
		facebookFriends = new List<FacebookFriend>();
		for (int i = 0; i < friends.Count; i++) {
			// Stops at the first entry that is not a JSON object.
			if (friends[i].GetType() != typeof(Dictionary<string, object>)) return;
			Dictionary<string, object> friendData = friends[i] as Dictionary<string, object>;
            FacebookFriend friend = new FacebookFriend();
            friend.id = (string)friendData["id"];
			friend.name = (string)friendData["name"];
			friend.avatar = (string)((Dictionary<string, object>)((Dictionary<string, object>)friendData["picture"])["data"])["url"];
			facebookFriends.Add(friend);
			GameItem newItem = SetUpItem(i, friend);

			newItem.transform.SetParent(container, false);
			items.Add(newItem);
		}
		// Clearing the toggle first makes ToggleAll select every new row, so all loaded friends
		// start out selected.
		selectAllToggle.isSelected = false;
        ToggleAll();
	}

	GameItem SetUpItem(int index, FacebookFriend friend) {
		GameItem newItem = Instantiate<GameItem>(itemPrefab);
		newItem.mainText.text = friend.name;
		// The avatar loads in the background, and index is captured so each row toggles its own
		// friend.
		StartCoroutine(GetAvatar(friend.avatar, newItem.itemImage));
		newItem.GetComponent<Button>().onClick.AddListener(()=>{
			ToggleFriend(index);
		});
		return newItem;
	}

	void ToggleFriend(int index) {
		items[index].isSelected = !items[index].isSelected;
		UpdateSelectAllToggle();
		UpdateInviteInfo();
	}

	/// <summary>
	/// The image stays hidden until a texture with nonzero size arrives; the sprite uses point
	/// filtering, a centered pivot and 32 pixels per unit.
	/// </summary>
	IEnumerator GetAvatar(string path, Image image) {
		image.gameObject.SetActive(false);
        WWW www = new WWW(path);
        yield return www;
        Texture2D texture = www.texture;
        if (texture.width > 0 && texture.height > 0) {
            texture.filterMode = FilterMode.Point;
            Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f), 32f);
            image.sprite = sprite;
            image.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Select-all is on only when every row is selected; with no rows, it is on.
	/// </summary>
	void UpdateSelectAllToggle() {
		foreach (GameItem item in items) {
			if (!item.isSelected) {
				selectAllToggle.isSelected = false;
				return;
			}
		}
		selectAllToggle.isSelected = true;
	}

	public void ToggleAll() {
		// The toggle flips: turning it on selects every row, and turning it off clears them all.
		bool select = !selectAllToggle.isSelected;
		foreach (GameItem item in items) {
			item.isSelected = select;
		}
        selectAllToggle.isSelected = select;
        UpdateInviteInfo();
	}
    
	private void UpdateInviteInfo() {
		HashSet<string> inviteIds = new HashSet<string>();
		for (int i = 0; i < items.Count; i++) {
			GameItem item = items[i];
			if (item.isSelected) {
				inviteIds.Add(facebookFriends[i].id);
			}
		}
        // union is the daily list plus the selection, the figure shown against dailyInviteMax;
        // difference is the selected ids that could still earn a daily reward.
        IEnumerable<string> union = inviteIds.Union(PlayerPrefsManager.dailyInviteFriends);
        IEnumerable<string> difference = inviteIds.Except(PlayerPrefsManager.dailyInviteFriends);
        
        //Update
        if (union.Count() >= SingletonScriptableObject<DataManager>.Instance.dailyInviteMax) {
            maxInvite.SetActive(true);
        } else {
            maxInvite.SetActive(false);
        }
        inviteCountText.text = string.Format("{0}/{1}", union.Count(), SingletonScriptableObject<DataManager>.Instance.dailyInviteMax);
        
		// This is the same capped count InviteFBFriends uses, so the shown reward matches what
		// sending pays if every selected friend is invited.
		int reward = Mathf.Min(difference.Count(), SingletonScriptableObject<DataManager>.Instance.dailyInviteMax - PlayerPrefsManager.dailyInviteFriends.Length);
		reward = Mathf.Max(reward, 0);
		dailyReward.mainText.text = (SingletonScriptableObject<DataManager>.Instance.inviteDailyReward.value*reward).ToFullNumberString();
		// Sending needs at least one selected friend.
		inviteButton.interactable = inviteIds.Count > 0;
	}
}
