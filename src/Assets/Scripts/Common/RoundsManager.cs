/*
 * Sets this object's GUI texture to a next-round or final-round image for the language code held
 * in the game options. There is one pair of textures for each code 0, 1 and 2.
 */
using UnityEngine;

public class RoundsManager : MonoBehaviour {

	//This controls the Next Round indicator texts.
	
	AssetBundle languageBundle;
	OptionsData optionsData;
	GameOptions gameOptions;
	EncuentraLaBolitaRouletteBehavior ELBRouletteBehavior;
	
	public Texture2D siguienteRonda;
	public Texture2D rondaFinal;
	
	public Texture2D nextRound;
	public Texture2D finalRound;
	
	public Texture2D proximaRodada;
	public Texture2D rodadaFinal;
	
	public int roundNumber = 0;
	public int maxNumberOfRounds;
	
	/// <summary>
	/// The options object is found in Awake so that Start can read its data.
	/// </summary>
	void Awake () {
		gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
	}
	
	void Start(){
		optionsData = gameOptions.getOptionsData();
	}
	
	/// <summary>
	/// Options are read again on each call, so a language change shows on the next call. Round 2 of
	/// 3 with language 1 gives nextRound, and round 3 of 3 gives finalRound. A round above the
	/// maximum, or a language code other than 0 to 2, leaves the texture unchanged.
	/// </summary>
	public void ChangeTextures(){
		optionsData = gameOptions.getOptionsData();
		
		//spanish
		if(optionsData.language == 0 && roundNumber < maxNumberOfRounds)
			guiTexture.texture = siguienteRonda;
		
		if(optionsData.language == 0 && roundNumber == maxNumberOfRounds)
			guiTexture.texture = rondaFinal;
		
		//engish
		if(optionsData.language == 1 && roundNumber < maxNumberOfRounds)
			guiTexture.texture = nextRound;
		
		if(optionsData.language == 1 && roundNumber == maxNumberOfRounds)
			guiTexture.texture = finalRound;
		
		//portugues
		if(optionsData.language == 2 && roundNumber < maxNumberOfRounds)
			guiTexture.texture = proximaRodada;
		
		if(optionsData.language == 2 && roundNumber == maxNumberOfRounds)
			guiTexture.texture = rodadaFinal;	
		
	}
}
