/*
 * Carries the owner number and colour of a thrown ring and plays a random throw sound through the
 * assigned AudioManager.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosRing")]
public class ArosRing : MonoBehaviour {
	
	public int playerNumber;
	public Color playerColor;
	
	public Texture[] ringTextures;
	public AudioClip[] soundEffects;
	public AudioManager audioManager;
	
	public void makeRingSound() {
		// Rounding Random.value*4 yields indices 0 to 4, so soundEffects needs five clips.
		audioManager.Play(soundEffects[Mathf.RoundToInt(Random.value*4)], transform);
	}
	
	public void SetPlayerData(int playerNum, Color pColor) {
		playerNumber = playerNum;
		playerColor = pColor;
		
		// Player numbers start at 1, so ringTextures needs one texture per player.
		renderer.material.mainTexture = ringTextures[playerNum-1];
	}
	public int GetPlayerData() {
		return playerNumber;
	}
	
	public Color GetPlayerColor() {
		return playerColor;
	}
}
