/*
 * Half a second after it starts, unloads the current scene's assets, tells the state master a load
 * is coming, and loads the level named in levelToBeLoaded.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
	
	private GameStateMaster gameStateMaster;

	private void Start()
	{
		gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		Invoke("LoadNextScene", 0.5f);
	}

	private void LoadNextScene()
	{
		Application.UnloadLevelAssets( Application.loadedLevelName, true );
		gameStateMaster.iWillBeLoadingALevel();
		Application.LoadLevel(gameStateMaster.levelToBeLoaded);
	}
}
