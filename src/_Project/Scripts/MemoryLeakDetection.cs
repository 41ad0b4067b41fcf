/*
 * Debug tool that survives level loads. Holding A and One on remote 0 starts a scan that counts
 * every loaded object, texture, audio clip, mesh, material, game object and component. The scan
 * logs each texture's name and size, then shows the counts on screen. unlocked blocks a new scan
 * until the coroutine ends, and OnGUI shows "SEARCHING..." in the meantime. The count labels
 * appear only after a scan has completed.
 */
using UnityEngine;
using System.Collections;

public class MemoryLeakDetection : MonoBehaviour
{
	private Object[] allObjs;
	private Texture[] allTextures;
	private AudioClip[] allAudio;
	private Mesh[] allMeshes;
	private Material[] allMaterials;
	private GameObject[] allGameObjs;
	private Component[] allComponents;
	private bool searchDone = false;
	private bool unlocked = true;

	void Start()
	{
		// Keeps the tool's object alive across scene loads, so one instance watches every level.
		DontDestroyOnLoad(this);
	}

	// Update is called once per frame
	void Update ()
	{
		WiiRemote wii = WiiInput.GetControllerState(0);
	
		// GetButton tests held buttons, so a new scan starts as soon as the previous one ends
		// while both buttons are still held.
		if(wii.GetButton(WiiButton.A) && wii.GetButton(WiiButton.One) && unlocked)
		{
			unlocked = false;
			StartCoroutine(DoUpdateValues());
		}
	}

	IEnumerator DoUpdateValues ()
	{
		// Hides the counts until the new snapshot has finished.
		searchDone = false;
		allObjs = FindObjectsOfTypeAll(typeof(Object));
		allTextures = (Texture[]) FindObjectsOfTypeAll(typeof(Texture));
		allAudio = (AudioClip[]) FindObjectsOfTypeAll(typeof(AudioClip));
		allMeshes = (Mesh[]) FindObjectsOfTypeAll(typeof(Mesh));
		allMaterials = (Material[]) FindObjectsOfTypeAll(typeof(Material));
		allGameObjs = (GameObject[]) FindObjectsOfTypeAll(typeof(GameObject));
		allComponents = (Component[]) FindObjectsOfTypeAll(typeof(Component));
		
		Debug.Log("PROCESSING " + allTextures.Length + " TEXTURES");
		
		for(long i=0; i<allTextures.Length; i++)
		{
			Debug.Log(i + ".-" + allTextures[i].name + " w: " + allTextures[i].width + " h: " + allTextures[i].height);
			// A zero wait still yields, so the texture log is spread out at about one line per
			// frame.
			yield return new WaitForSeconds(0f);
		}
		// Waits two seconds after logging before the counts are shown and a new scan is allowed.
		yield return new WaitForSeconds(2f);
		searchDone = true;
		unlocked = true;
	}
	
	void OnGUI()
	{
		if(searchDone)
		{
			GUILayout.Label("\tOBJECTS " + allObjs.Length);
			GUILayout.Label("\tTEXTURES " + allTextures.Length);
			GUILayout.Label("\tAUDIOCLIPS " + allAudio.Length);
			GUILayout.Label("\tMESHES " + allMeshes.Length);
			GUILayout.Label("\tMATERIALS " + allMaterials.Length);
			GUILayout.Label("\tGAMEOBJECTS " + allGameObjs.Length);
			GUILayout.Label("\tCOMPONENTS " + allComponents.Length);
		}
	
		if(!unlocked)
		{
			GUILayout.Label("\tSEARCHING... ");
		}
	}
	
}
