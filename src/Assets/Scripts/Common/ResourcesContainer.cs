/*
 * On Start, copies textures set in the inspector into the remote-control, game-state and menu
 * objects found in the scene, skipping any that are absent. Each source array must hold at least
 * as many entries as its loop copies: four normal and battery textures, three unsupported and
 * saving textures. The receiving arrays must already exist at those sizes.
 */
using UnityEngine;

public class ResourcesContainer : MonoBehaviour {

	public Texture2D[] normalTextures;
	public Texture2D[] batteryTextures;
	public Texture2D[] unsupportedTexture;
	public Texture2D[] savingTextures;
	public Texture2D deniedHomeTexture;
	
	private CommonRemoteControl remoteControl;
	private GameStateMaster stateMaster;
	private Menu menuManager;
	
	// Use this for initialization
	void Start () {
		remoteControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		if(remoteControl){
			for(byte i=0; i<4; i++){
				remoteControl.curTextures[i] = normalTextures[i];
			}
		}
		
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		if(stateMaster){
			stateMaster.loadingTexture = loadingNoHomeTexture;
			for(byte i=0; i<4; i++){
				stateMaster.batteryTextures[i] = batteryTextures[i];
			}
			for(byte i=0; i<3; i++){
				stateMaster.unsupportedTexture[i] = unsupportedTexture[i];
			}
			for(byte i=0; i<3; i++){
				stateMaster.savingMessageTextures[i] = savingTextures[i];
			}
		}
		
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		if(menuManager){
			menuManager.deniedHomeTexture = deniedHomeTexture;
		}
	}
	
	/// <summary>
	/// This is an ordinary inspector field even though it is declared below Start; Start hands it
	/// to the state master as its loading texture.
	/// </summary>
	public Texture2D loadingNoHomeTexture;
}
