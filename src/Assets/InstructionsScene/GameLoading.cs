using UnityEngine;

// The loading screen of "GenericINS": the image shown while the next game loads; a game's own loading script
// (JalaLaCuerdaLoadingScreen) may change it, then show a second one.
public class GameLoading : MonoBehaviour {
	
	public Texture2D loadingImageWide;
	
	public void ShowSecondScreen(Texture2D secondImage) {
		loadingImageWide = secondImage;
	}
}
