/*
 * Calls the scene controller's OnView each time this object is enabled.
 */
using UnityEngine;

public class MapView : MonoBehaviour
{
	public MapSceneController sceneController;
	
	private void OnEnable()
	{
		sceneController.OnView();
	}
}
