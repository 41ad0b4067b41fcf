using UnityEngine;

public class CommonRemoteTexturesController : MonoBehaviour {

	private CommonRemoteControl remoteControl;
	
	public Texture2D[] normalTextures;			// Textures that are needed to draw the remote on the screen
	public Texture2D[] weaponTextures;
	public Texture2D[] shotgunTextures;
	public Texture2D[] machineGunTextures;

	/// <summary>
	/// Starts every player on weapon 0's cursor. The other methods here assume a
	/// CommonRemoteControl was found.
	/// </summary>
	void Start () {
		remoteControl = (CommonRemoteControl)FindObjectOfType( typeof(CommonRemoteControl));	
		if(remoteControl != null) {
			for(int i=0; i<4; i++) {
				ChangeWeaponCursor(i, 0);
			}
			// CommonRemoteControl clears this again on the next scene load.
			remoteControl.alwaysTurnOn = true;
		}
	}
	
	public void ResetWeaponsTextures() {						// Reset the wiimote textures to their default
		for(byte i=0;i<4;i++) {
			remoteControl.curTextures[i]	= normalTextures[i];
		}
	}
	
	/// <summary>
	/// A missing texture keeps the current one, and IDs other than 0 to 2 change nothing. Each
	/// texture array needs four entries.
	/// </summary>
	public void ChangeWeaponCursor(int pNumber, byte weaponID) {// Change the wiimote textures for the new weapon
		if(weaponID == 0) {
			remoteControl.curTextures[pNumber]	= (weaponTextures[pNumber] != null) ? weaponTextures[pNumber] : remoteControl.curTextures[pNumber];
		}
		if(weaponID == 1) {
			remoteControl.curTextures[pNumber]	= (shotgunTextures[pNumber] != null) ? shotgunTextures[pNumber] : remoteControl.curTextures[pNumber];
		}
		if(weaponID == 2) {
			remoteControl.curTextures[pNumber]	= (machineGunTextures[pNumber] != null) ? machineGunTextures[pNumber] : remoteControl.curTextures[pNumber];
		}
	}
	
}
