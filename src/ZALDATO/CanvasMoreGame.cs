/*
 * Canvas that persists across scene loads and sets its CanvasScaler reference resolution from
 * ZALDATOData.isPortrait each time it is enabled: 800 by 1280 in portrait and 1280 by 800
 * otherwise. Both close methods deactivate children 1 to 3 and then the canvas itself, and Escape
 * runs both. It needs a CanvasScaler on the same GameObject and at least four children.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ZALDATO
{
    public class CanvasMoreGame : MonoBehaviour
    {
        private float scaleX;
        private float scaleY;
        void Awake()
        {
            DontDestroyOnLoad(this);
        }

       void OnEnable()
        {
            scaleX = ZALDATOData.isPortrait ? 800 : 1280;
            scaleY = ZALDATOData.isPortrait ? 1280 : 800;

            GetComponent<CanvasScaler>().referenceResolution = new Vector2(scaleX, scaleY);
            
        }

        public void CloseMoreGame()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void CloseInterstitial()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void Update()
        {
             
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseMoreGame();
                CloseInterstitial();
            }
        }
    }
}
