/*
 * Keeps a single instance that survives scene loads; a later copy destroys its own GameObject in
 * Awake.
 */
using UnityEngine;


public class PlayerPrefsSingleton : MonoBehaviour
{
    public static PlayerPrefsSingleton Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
