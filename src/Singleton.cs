using UnityEngine;

// Component kept across scenes: Instance finds the live copy or makes one; a second copy destroys itself.
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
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

    public virtual void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
