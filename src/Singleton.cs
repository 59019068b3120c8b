// Component kept across scenes, as SingletonObject, whose subclasses may also override OnDestroy.
public class Singleton<T> : SingletonObject<T> where T : SingletonObject<T>
{
    public virtual void OnDestroy()
    {
    }
}
