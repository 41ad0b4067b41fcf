/*
 * Sets a GUITexture's image to match the language stored in the scene's GameOptions. Start applies
 * the language once, and if keepUpdating is set, Update checks it each frame and reapplies it only
 * when it changes. Setting staticImage makes UpdateLanguage do nothing.
 */
using UnityEngine;


public class CommonLabelBehavior : MonoBehaviour
{
	public Texture spanishOff;
	public Texture englishOff;
	public Texture portugueseOff;
	
	public bool keepUpdating = false;
	public bool staticImage = false;
	
	
	private GameOptions gameOptions;
	private OptionsData curOptionsData;
	private byte curLanguage;
	
	void Start () 
	{
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		curOptionsData = gameOptions.getOptionsData();
		curLanguage = curOptionsData.language;

		UpdateLanguage(curLanguage);
	}
	
	void Update () 
	{
		if(keepUpdating)
		{
			curOptionsData = gameOptions.getOptionsData();
			if(curLanguage != curOptionsData.language)
			{
				curLanguage = curOptionsData.language;
				UpdateLanguage(curLanguage);
			}
		}
	}
	
	private void UpdateLanguage(byte languageToUpdate)
	{
		if(staticImage)
			return;
		// Codes 0, 1 and 2 pick the three textures, while any other code or an unassigned texture
		// leaves the current image in place.
		if (languageToUpdate == 0 && spanishOff) 
			guiTexture.texture = spanishOff;
		if (languageToUpdate == 1 && englishOff) 
			guiTexture.texture = englishOff;
		if (languageToUpdate == 2 && portugueseOff) 
			guiTexture.texture = portugueseOff;
		
	}

}
