/*
 * Global stack of active SceneObjects used to log screen views to Google Analytics. Adding logs
 * the new scene's name. Removing pops the last entry, whichever object asked, then logs the name
 * of the scene now on top.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneStack : SingletonObject<SceneStack>
{
    public List<SceneObject> scenes;

    /// <summary>
    /// Runs when the singleton is created and starts the list empty.
    /// </summary>
    public override void OnCreated()
    {
        base.OnCreated();
        scenes = new List<SceneObject>();
    }

    public void AddScene(SceneObject obj)
    {
        scenes.Add(obj);
        
        //GA
        GoogleAnalyticManager.Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().
            SetScreenName(obj.sceneName)
            
        );
    }

    public void RemoveScene()
    {
        // Empty stack returns without logging.
        if (scenes.Count < 1)
            return;
        scenes.RemoveAt(scenes.Count - 1);
        // After popping the only entry nothing is logged.
        if (scenes.Count > 0)
        {
            var obj = scenes[scenes.Count - 1];
            
            //GA
            GoogleAnalyticManager.Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().
                SetScreenName(obj.sceneName)
            
            );
        }
    }
}
