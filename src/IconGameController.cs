/*
 * Fills a fixed set of icon slots with randomly chosen entries from ZALDATOData.lstIcon and
 * reports the shown ad ids to the server as one impression. If ZALDATOData.HasImageCache() is
 * true, Start fills the slots at once. Otherwise it stores InitSpriteImage as the
 * ZALDATOInitAds.acFinishLoadIcon callback. InitSpriteImage gathers the chosen ids into the shared
 * dp_ and then starts ActionImpresstion, which posts dp_ as JSON.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using ZALDATO;

/// <summary>
/// Fills the icon slots with random entries from ZALDATOData.lstIcon and records the chosen ids in
/// dp_.
/// </summary>
public class IconGameController : MonoBehaviour
{
    public GameObject[] icons;
    /// <summary>
    /// Lives as long as the component, so its adIds list keeps growing if InitSpriteImage runs more
    /// than once.
    /// </summary>
    private DataParse dp_ = new DataParse();

    IEnumerator ActionImpresstion()
    {
        var dicHeader = new Dictionary<string, string>();
        dicHeader.Add("pn", ZALDATOData.GamePackage);
        dicHeader.Add("d", ZALDATOData.deviceID);
        dicHeader.Add("Content-Type", "application/json");
        
        // The body is the ASCII-encoded JSON of dp_, sent as a POST with package name and device
        // id headers; the coroutine ends when the request finishes, without reading the response.
        var pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());
        WWW ww = new WWW(ZALDATOData.zaldatoPostAction + ZALDATOData.gameID + "/ads/impression", pData, dicHeader);
        yield return ww;
    }

    void InitSpriteImage()
    {
        if (ZALDATOData.lstIcon.Count == 0)
        {
            return;
        }
        if (dp_.adIds == null)
        {
            dp_.adIds = new List<int>();
        }
        System.Random rnd = new System.Random();
        // Shuffles the indexes 0..Count-1 and keeps at most icons.Length of them, so no entry
        // repeats while there are enough. With 3 slots and 2 entries the list might be [1, 0], and
        // i % 2 makes slots 0, 1, 2 use entries 1, 0, 1.
        var randomNumbers = Enumerable.Range(0, ZALDATOData.lstIcon.Count).OrderBy(x => rnd.Next()).Take(icons.Length).ToList();
        for(var i = 0; i < icons.Length; i++)
        {
            var item = icons[i].GetComponent<ZALDATO.GameItem>();
            // A slot without a GameItem is neither shown nor added to the reported ids.
            if (Extension.IsNull(item))
            {
                continue;
            }
            item.id = ZALDATOData.lstIcon[randomNumbers[i % ZALDATOData.lstIcon.Count]].id;

            item.imageUrl = ZALDATOData.lstIcon[randomNumbers[i % ZALDATOData.lstIcon.Count]].imageUrl;
            item.uri = ZALDATOData.lstIcon[randomNumbers[i % ZALDATOData.lstIcon.Count]].uri;
            // Activation comes after the fields are set, so GameItem.OnEnable sees the new id.
            icons[i].SetActive(true);
            dp_.adIds.Add(item.id);
        }
        StartCoroutine(ActionImpresstion());
    }

    public void Start()
    {
        if (ZALDATOData.HasImageCache())
        {
            InitSpriteImage();
        }
        else
        {
            // Plain assignment replaces any callback already stored there.
            ZALDATOInitAds.acFinishLoadIcon = () =>
            {
                InitSpriteImage();
            };
        }
    }
}
