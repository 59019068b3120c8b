/*
 * Keeps one GoogleAnalyticManager alive across scene loads and gives lazy access to the
 * GoogleAnalyticsV4 component on the same GameObject.
 */
using UnityEngine;

public class GoogleAnalyticManager : MonoBehaviour
{
    public static GoogleAnalyticManager Instance;
    private GoogleAnalyticsV4 gaComponent;

    public GoogleAnalyticsV4 googleAnalytics
    {
        get
        {
            // The component is looked up on first access and cached, and the lookup repeats while
            // it is missing.
            if (gaComponent == null)
            {
                gaComponent = gameObject.GetComponent<GoogleAnalyticsV4>();
            }

            return gaComponent;
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A later duplicate destroys its own GameObject so the first instance stays.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
