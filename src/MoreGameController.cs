/*
 * Fills the icon slots from the shared icon list and reports which ads were shown. Start gives
 * each icon an index into the list, copies that entry's id, image URL and link onto it, and
 * collects the ids into dp_. It then starts a coroutine that serializes dp_ to JSON and posts it
 * once, with package and device headers.
 */
using System.Collections;
using System.Collections.Generic;
using ZALDATO;
using UnityEngine;

public class MoreGameController : MonoBehaviour
{
    public GameObject[] icons;
    /// <summary>
    /// Request body. Its adIds holds one id per shown icon, including duplicates when icons wrap.
    /// </summary>
    private DataParse dp_ = new DataParse();

    IEnumerator ActionImpresstion()
    {
        Dictionary<string, string> dicHeader = new Dictionary<string, string>();
        dicHeader.Add("pn", ZALDATOData.GamePackage);
        dicHeader.Add("d", ZALDATOData.deviceID);
        dicHeader.Add("Content-Type", "application/json");
        byte[] pData = System.Text.Encoding.ASCII.GetBytes(JsonUtility.ToJson(dp_).ToCharArray());
        // Passing post data makes WWW send a POST to the impression endpoint. The coroutine waits
        // for the response but does not read it.
        WWW ww = new WWW(ZALDATOData.zaldatoPostAction + ZALDATOData.gameID + "/ads/impression", pData, dicHeader);
        yield return ww;
    }

    public void Start()
    {
        // Creates the id list only when it is null, so the Add calls below have a list to fill.
        dp_.adIds = dp_.adIds ?? new List<int>();
        // With no icons loaded, the icons keep their prefab state and no impression is sent.
        if (ZALDATOData.lstIcon.Count == 0)
            return;

        // Icons wrap over the list as often as needed: with 3 entries, icons 3 to 5 use indices 0
        // to 2, and 6 to 8 use 0 to 2 again.
        for (int i = 0; i < icons.Length; i++)
        {
            if (i <= ZALDATOData.lstIcon.Count - 1)
                icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i;
            else
            {
                if (i - ZALDATOData.lstIcon.Count <= ZALDATOData.lstIcon.Count - 1)
                    icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i - ZALDATOData.lstIcon.Count;
                else
                    icons[i].GetComponent<ZALDATO.GameItem>().indexIcon = i % ZALDATOData.lstIcon.Count;
            }
            icons[i].SetActive(true);
            icons[i].GetComponent<ZALDATO.GameItem>().id = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].id;
            icons[i].GetComponent<ZALDATO.GameItem>().imageUrl = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].imageUrl;
            icons[i].GetComponent<ZALDATO.GameItem>().uri = ZALDATOData.lstIcon[icons[i].GetComponent<ZALDATO.GameItem>().indexIcon].uri;
            dp_.adIds.Add(icons[i].GetComponent<ZALDATO.GameItem>().id);
        }

        StartCoroutine(ActionImpresstion());        
    }

}
