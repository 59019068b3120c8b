/*
 * Shows one promoted game in a UI slot and reports clicks on it. When enabled, the slot takes its
 * sprite from ZALDATOData.dicSpr by id. An ICON slot shows it in its own Image. A MOREGAME slot
 * shows it in child 0 and puts the title in child 2. OpenURL posts a click and then opens uri.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZALDATO
{
    /// <summary>
    /// One promoted-game slot, either an icon or a more-games row. id is both the key into
    /// ZALDATOData.dicSpr and the ad id reported to the server.
    /// </summary>
    public class GameItem : MonoBehaviour
    {
        /// <summary>
        /// Each item's Start overwrites this, so it refers to whichever GameItem started last.
        /// </summary>
        public static GameItem Instance;
        public int id;
        public ZALDATOCrossAds.ADS_TYPE adsType;
        public string title = string.Empty;
        public string uri = string.Empty;
        public string imageUrl = string.Empty;
        public int duration;
        public int indexIcon;
        private int indexID;
        private int max;

        /// <summary>
        /// The request only chooses a branch. In both branches the sprite comes from
        /// ZALDATOData.dicSpr, not from the download.
        /// </summary>
        IEnumerator InitSpriteImage()
        {
            WWW www = new WWW("https://www.google.com");
            yield return www;
            

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Move Here");
                if (adsType == ZALDATOCrossAds.ADS_TYPE.ICON)
                {
                    // No ContainsKey check comes before this lookup, so an id missing from dicSpr
                    // throws KeyNotFoundException here.
                    gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
                    Color c = gameObject.GetComponent<Image>().color;
                    // Keeps the Image's tint and sets alpha to 1, so the icon is fully opaque
                    // whatever alpha it had before.
                    gameObject.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1f);
                }
                if (adsType == ZALDATOCrossAds.ADS_TYPE.MOREGAME)
                {
                    // A MOREGAME item expects its title Text at child index 2 and its picture
                    // Image at child index 0; a prefab with a different child order breaks these
                    // lookups.
                    transform.GetChild(2).gameObject.GetComponent<Text>().text = title;
                    transform.GetChild(0).gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
                }
            }
            else
            {
                if (!ZALDATOData.dicSpr.ContainsKey(id))
                {
                    Debug.LogError("Not Contain Key ID: ");
                    yield break;
                }
                else
                {
                    Debug.LogError("Move Here");
                    if (adsType == ZALDATOCrossAds.ADS_TYPE.ICON)
                    {
                        gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
                        Color c = gameObject.GetComponent<Image>().color;
                        gameObject.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1f);
                    }
                    if (adsType == ZALDATOCrossAds.ADS_TYPE.MOREGAME)
                    {
                        transform.GetChild(2).gameObject.GetComponent<Text>().text = title;
                        transform.GetChild(0).gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
                    }
                }                
            }

                
        }

        private void OnEnable()
        {
            // An item whose id has no cached sprite is left unchanged. Unity calls OnEnable only
            // on the change from inactive to active, so an item enabled before dicSpr holds its id
            // is not refreshed until it is disabled and enabled again.
            if (ZALDATOData.dicSpr.ContainsKey(id) == false)
            {
                return;
            }
            if (adsType == ZALDATOCrossAds.ADS_TYPE.ICON)
            {
                gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
                Color c = gameObject.GetComponent<Image>().color;
                gameObject.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1f);
            }
            if (adsType == ZALDATOCrossAds.ADS_TYPE.MOREGAME)
            {
                transform.GetChild(2).gameObject.GetComponent<Text>().text = title;
                transform.GetChild(0).gameObject.GetComponent<Image>().sprite = ZALDATOData.dicSpr[id];
            }
        }

        void Start()
        {
           
            Instance = this;
        }

        private void THIS_OnMrDuaDelegate()
        {
            Debug.LogError("------------");
        }

        public void OpenURL()
        {
            // StartCoroutine runs ActionClick up to its first yield before returning, so the
            // actionClick callback runs and the click request starts before the URL is opened.
            StartCoroutine(ActionClick());
            Application.OpenURL(uri);
        }

        IEnumerator ActionClick()
        {
            // string.Empty + id turns the int into its decimal text, so 42 becomes "42".
            ZALDATOScripts.actionClick(adsType, string.Empty + id);
            var dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");

            // A fresh DataParse holding only this item's id, so the click body lists exactly one
            // ad.
            var dp_ = new DataParse();
            dp_.adIds = new List<int>();
            dp_.adIds.Add(id);

            var pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());
            WWW ww = new WWW(ZALDATOData.zaldatoPostAction + ZALDATOData.gameID + "/ads/click", pData, dicHeader);
            yield return ww;
            // Either outcome is only logged; a failed post is not retried.
            if (ww.error != null)
            {
                Debug.LogError("Fail: " + ww.error);
            }
            else
            {
                Debug.LogError("Success: " + ww.text + " vs " + dp_.adIds.Count + " vs " + id);
            }
        }

        IEnumerator ActionImpresstion()
        {
            var dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");

            // Holds the same one-id body as the click, but posts it to the impression endpoint.
            var dp_ = new DataParse();
            dp_.adIds = new List<int>();
            dp_.adIds.Add(id);

            var pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());
            WWW ww = new WWW(ZALDATOData.zaldatoPostAction + ZALDATOData.gameID + "/ads/impression", pData, dicHeader);
            yield return ww;
            if (ww.error != null)
            {
                Debug.LogError("Fail: " + ww.error);
            }
            else
            {
                Debug.LogError("Success: " + ww.text);
            }
        }
    }
}
