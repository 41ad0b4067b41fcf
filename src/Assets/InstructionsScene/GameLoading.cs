using UnityEngine;

// The loading screen of the games: gives the instructions the data of the game to be loaded (GameStateMaster.lvlData:
// bundle id offset, pages of the notes, remote and nunchuk sheets, then the hands animation of each page) and shows a
// loading picture when asked.
public class GameLoading : MonoBehaviour {
	public string[] games;				// scene name of each game
	public short[] gamesData;			// the lvlData of each game, one after the other
	public Texture2D loadingImageWide;
	private bool showLoading;

	void Awake () {
		GameStateMaster gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		int game = System.Array.IndexOf(games, gameStateMaster.levelToBeLoaded);
		if(game < 0)
			return;
		for(int i = 0; i < gameStateMaster.lvlData.Length; i++)
			gameStateMaster.lvlData[i] = gamesData[game * gameStateMaster.lvlData.Length + i];
	}

	public void ShowSecondScreen (Texture2D image) {
		loadingImageWide = image;
		showLoading = true;
	}

	public void KillBundle () {
		showLoading = false;
		loadingImageWide = null;
	}

	void OnGUI () {
		if(showLoading && loadingImageWide != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingImageWide);
	}
}
