using UnityEngine;
namespace ZALDATO
{
    public class FBController : MonoBehaviour
    {
        /// <summary>
        /// Init runs once per app session; later instances skip it.
        /// </summary>
        private void Awake()
        {
            if (!Facebook.Unity.FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                Facebook.Unity.FB.Init(InitCallback, null, null);
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private static void InitCallback()
        {
            Debug.Log("InitCallback");

            // A saved session counts as logged in without prompting.
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                // Already logged in from a previous session.
                Debug.Log("Already logged in");
                OnLoginComplete();
            }
        }

        private static void OnLoginComplete()
        {
            Debug.Log("OnLoginComplete___________");

            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                return;
            }
        }
    }
}
