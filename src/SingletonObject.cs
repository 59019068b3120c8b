/*
 * An Instance read with none alive makes an object named after T. AddComponent runs Awake, which
 * registers the component as instance, keeps it across scene loads and calls OnCreated; a later
 * copy destroys its own object in Awake.
 */
using UnityEngine;

// Lazily made, scene-independent component: the first Instance read makes a persistent object named after T.
public class SingletonObject<T> : MonoBehaviour where T : SingletonObject<T>
{
    private static T instance;
    private bool created;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject(typeof(T).Name);
                T component = go.AddComponent<T>();
                component.Register();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Register();
    }

    private void Register()
    {
        // Stops a second pass, since the Instance getter calls Register again after Awake has
        // already run it.
        if (created)
            return;
        created = true;
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
        OnCreated();
    }

    public virtual void OnCreated()
    {
    }
}
