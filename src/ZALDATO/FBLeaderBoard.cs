/*
 * Builds one leaderboard row under this object for each entry of
 * FBLogin.FriendHightScore.lstPlayerScore, in list order. Start runs as a coroutine that clones
 * gInstance for each entry and fills name and score texts, a rank background and an avatar. It
 * waits for each avatar download before building the next row, so rows appear one at a time. When
 * the loop ends, the scroll view is moved to the top. InitLeaderBoardView repeats the same steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace ZALDATO
{
    public class FBLeaderBoard : MonoBehaviour
    {

        public ScrollRect scrollRect;
        public Image imgAvatar;
        public  Text txtPlayerName;
        public  Text txtPlayerScore;
        public GameObject gInstance;
        public Sprite spr1;
        public Sprite spr2;
        public Sprite spr3;
        public Sprite spr4;
        public Text txtIndex;


        private List<Sprite> lstSprite;
        // Use this for initialization
        IEnumerator Start()
        {
            lstSprite = new List<Sprite>();

            for (int i = 0; i < FBLogin.FriendHightScore.lstPlayerScore.Count; i++)
            {
                GameObject gFB = Instantiate(gInstance);

               gFB.name = FBLogin.FriendHightScore.lstPlayerScore[i].name;

                // The template's child layout is fixed: child 0 is the avatar, child 1 the name,
                // child 2 the score and child 3 the rank label.
                gFB.transform.GetChild(1).GetComponent<Text>().text = FBLogin.FriendHightScore.lstPlayerScore[i].name;
                gFB.transform.GetChild(2).GetComponent<Text>().text = FBLogin.FriendHightScore.lstPlayerScore[i].score.ToString();

                // Rows 0 to 2 get their own backgrounds with the rank label hidden; every later
                // row uses spr4 and shows a 1-based rank, so i = 4 shows "5".
                switch(i)
                {
                    case 0:
                        gFB.GetComponent<Image>().sprite = spr1;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;

                      case 1:
                        gFB.GetComponent<Image>().sprite = spr2;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;

                      case 2:
                        gFB.GetComponent<Image>().sprite = spr3;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;


                    default:
                        gFB.transform.GetChild(3).gameObject.SetActive(true);
                        gFB.GetComponent<Image>().sprite = spr4;
                        gFB.transform.GetChild(3).GetComponent<Text>().text = "" + (i + 1);
                        break;
                    
                }
                
                WWW www = new WWW(FBLogin.FriendHightScore.lstPlayerScore[i].url);
                // Suspends the coroutine until the download completes, so the row below depends on
                // a finished texture.
                yield return www;
                // Takes an 80x80 region from the bottom-left of the texture, or the whole texture
                // where a side is shorter (a failed download gives a small one).
                Texture2D tex = www.texture;
                Sprite spr = Sprite.Create(tex, new Rect(0, 0, Mathf.Min(80, tex.width), Mathf.Min(80, tex.height)), new Vector2(0.5f, 0.5f), 100.0f);
                // Disposed only after Sprite.Create has taken the texture.
                www.Dispose();

                gFB.transform.GetChild(0).GetComponent<Image>().sprite = spr;
                // The row is activated only after its avatar is set.
                gFB.SetActive(true);

                // worldPositionStays false keeps the clone's local layout values instead of
                // preserving its world position under the new parent.
                gFB.transform.SetParent(this.gameObject.transform, false);



            }

            // A vertical normalized position of 1 is the top of the scroll content.
            scrollRect.verticalNormalizedPosition = 1;

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Same steps as Start, except that it logs the downloaded texture size and sets the avatar
        /// on a SpriteRenderer of child 0 rather than an Image.
        /// </summary>
        IEnumerator InitLeaderBoardView()
        {
            lstSprite = new List<Sprite>();

            for (int i = 0; i < FBLogin.FriendHightScore.lstPlayerScore.Count; i++)
            {
                GameObject gFB = Instantiate(gInstance);

                gFB.name = FBLogin.FriendHightScore.lstPlayerScore[i].name;
                gFB.transform.GetChild(1).GetComponent<Text>().text = FBLogin.FriendHightScore.lstPlayerScore[i].name;
                gFB.transform.GetChild(2).GetComponent<Text>().text = FBLogin.FriendHightScore.lstPlayerScore[i].score.ToString();

                switch (i)
                {
                    case 0:
                        gFB.GetComponent<Image>().sprite = spr1;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;

                    case 1:
                        gFB.GetComponent<Image>().sprite = spr2;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;

                    case 2:
                        gFB.GetComponent<Image>().sprite = spr3;
                        gFB.transform.GetChild(3).gameObject.SetActive(false);
                        break;


                    default:
                        gFB.transform.GetChild(3).gameObject.SetActive(true);
                        gFB.GetComponent<Image>().sprite = spr4;
                        gFB.transform.GetChild(3).GetComponent<Text>().text = "" + (i + 1);
                        break;
                }

                WWW www = new WWW(FBLogin.FriendHightScore.lstPlayerScore[i].url);
                yield return www;

                Debug.LogError("WIDTH: " + www.texture.width + ", HEIGHT: " + www.texture.height);

                Texture2D tex = www.texture;
                Sprite spr = Sprite.Create(tex, new Rect(0, 0, Mathf.Min(80, tex.width), Mathf.Min(80, tex.height)), new Vector2(0.5f, 0.5f), 100.0f);
                www.Dispose();


                // Requires a SpriteRenderer on child 0; with only an Image there, GetComponent
                // returns null and this line throws.
                gFB.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = spr;
                gFB.SetActive(true);

                gFB.transform.SetParent(this.gameObject.transform, false);



            }

            scrollRect.verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// Uses the full texture size, unlike the 80x80 crop, and appends the result to
        /// lstSprite.
        /// </summary>
        IEnumerator ConvertAvartaToSprite(string url_)
        {
            WWW www_ = new WWW(url_);

            yield return www_;

            Sprite spr = Sprite.Create(www_.texture, new Rect(0.0f, 0.0f, www_.texture.width, www_.texture.height), new Vector2(0.5f, 0.5f), 100f);
            www_.Dispose();
            lstSprite.Add(spr);
        }
    }
}
