/*
 * Registers this scene with SceneStack while enabled and pops the top entry when disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneObject : MonoBehaviour
{
    public string sceneName;

    private void OnEnable()
    {
        SingletonObject<SceneStack>.Instance.AddScene(this);
    }

    private void OnDisable()
    {
        SingletonObject<SceneStack>.Instance.RemoveScene();
    }
}
