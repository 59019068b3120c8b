/*
 * Builds one GameItem row per entry in ZALDATOData.lstMoreGame under this object. Each time the
 * controller is enabled, it posts an impression for the ids in ZALDATOData.lstMoreGameID. The row
 * data and the reported ids come from two separate lists. CloseMoreGameCanvas hides the canvas
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
namespace ZALDATO
{
    [Serializable]
    public class MoreGame
    {
        /// <summary>
        /// [Serializable] lets Unity's serializer and JsonUtility read and write these public
        /// string fields.
        /// </summary>
        public string gameName;
        public string gameLink;
        public string imageLink;
    }

    public class MoreGameController : MonoBehaviour
    {
        public GameObject gItem;    
        public GameObject gMoreGameCanvas;

        // Start is called before the first frame update
        void Start()
        {
            Debug.LogError("MoreGameController");
            for(int i = 0 ; i < ZALDATOData.lstMoreGame.Count; ++i)
            {
                // Each copy is set up before SetActive(true) so that GameItem.OnEnable sees the
                // new id. If gItem is saved active, OnEnable has already run inside Instantiate
                // with the prefab's id, and SetActive(true) does not run it again.
                GameObject tmp = Instantiate(gItem);
                tmp.GetComponent<GameItem>().id = ZALDATOData.lstMoreGame[i].id;
                tmp.GetComponent<GameItem>().uri = ZALDATOData.lstMoreGame[i].uri;
                tmp.GetComponent<GameItem>().title = ZALDATOData.lstMoreGame[i].title;
                tmp.GetComponent<GameItem>().imageUrl = ZALDATOData.lstMoreGame[i].imageUrl;
                // Passing false keeps the prefab's local position, rotation and scale under the
                // new parent instead of keeping its world placement.
                tmp.transform.SetParent(this.transform, false);
                tmp.SetActive(true);
            }
        }

        private void OnEnable()
        {
            // On first activation Unity calls OnEnable before Start, so this impression can go out
            // before any row is built; each later re-enable posts another one.
            StartCoroutine(ActionImpresstion());
        }

        IEnumerator ActionImpresstion()
        {
            var dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            dicHeader.Add("Content-Type", "application/json");

            var dp_ = new DataParse();
            dp_.adIds = new List<int>();
            for (int i = 0; i < ZALDATOData.lstMoreGameID.Count; ++i)
            {
                dp_.adIds.Add(ZALDATOData.lstMoreGameID[i]);
            }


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
            // Releases the request's resources once its result has been logged.
            ww.Dispose();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void CloseMoreGameCanvas()
        {
            gMoreGameCanvas.SetActive(false);
        }
    }
}
