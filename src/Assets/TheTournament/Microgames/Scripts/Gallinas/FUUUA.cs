/*
 * Logs the name of each texture returned by FindObjectsOfTypeAll, one per frame, then after five
 * seconds lets the B button on controller 0 load the MainMenu scene.
 */
using UnityEngine;
using System.Collections;

public class FUUUA : MonoBehaviour 
{
	Texture[] allTextures;
	Texture2D[] allTextures2d;
	bool checkForInput = false;
	
	void Start ()
	{
		StartCoroutine("FUUUACoroutine");
	}
	
	IEnumerator FUUUACoroutine()
	{
		allTextures = FindObjectsOfTypeAll (typeof(Texture)) as Texture[];
		Debug.Log("PROCESSING: " + allTextures.Length + " TEXTURES");
		
		for(long a = 0; a < allTextures.Length; a++) {
			Debug.Log(a + ".-" + allTextures[a].name);
			// Yields each iteration so the logging is spread over frames.
			yield return new WaitForSeconds(0);
		}
		
		Debug.Log("TEXTURES SUCCESS");
		
		yield return new WaitForSeconds(5);
		checkForInput = true;
	}
	
	void Update()
	{
		// Input stays ignored until the coroutine finishes.
		if(!checkForInput) return;
		
		if(WiiInput.GetControllerState(0).GetButtonDown(WiiButton.Button_B)) {
			Application.LoadLevel("MainMenu");
		}
	}
}
