/*
 * Shows a loading image for about two seconds, then loads the FinalRanking scene. Start runs as a
 * coroutine. It disables the remote cursors, sets four characters' faces to Sonrisa, and destroys
 * the face changer's object. It then waits frame by frame until splashTime has passed since Start
 * began.
 */
using UnityEngine;
using System.Collections;

public class RankingLoading : MonoBehaviour {

	public FaceChanger faceChanger;
	public Texture2D loadingImageWide;
	private Texture2D loadingImage;
	private float startTime;

	private CommonRemoteControl remoteController;
	IEnumerator Start() {
		startTime = Time.time;
		remoteController = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		if(remoteController){
			remoteController.DisableCursors();
		}
		
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
		Destroy(faceChanger.gameObject);
		// The wait checks elapsed time at each frame end, so the load happens on the first frame
		// at or past two seconds.
		while(Time.time - startTime < splashTime){
			yield return new WaitForEndOfFrame();
		}
		Application.LoadLevel("FinalRanking");
	}

	private float splashTime = 2.0f;
	private float alpha = 1.0f;

	void OnGUI(){
		Color color = new Color(1, 1, 1, alpha);
		GUI.color = color;
		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.WIDE){
			Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(screenRect, loadingImageWide);
		} else {
			// Outside wide aspect, the image fills the middle 75% of the height. For a 480-high
			// screen it starts at y 60 and is 360 high.
			Rect rect2 = new Rect(0, Screen.height*0.125f, Screen.width, Screen.height*0.75f);
			GUI.DrawTexture(rect2, loadingImageWide);
		}
		// Resets the GUI tint so later GUI drawing is not affected by alpha.
		GUI.color = Color.white;
	}
}
