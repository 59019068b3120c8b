using UnityEngine;

// The one asset of type T, loaded once from Resources/<T's name>.
public class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<T>(typeof(T).Name);
                if (instance == null)
                    Debug.LogError("Missing asset Resources/" + typeof(T).Name);
            }
            return instance;
        }
    }
}
