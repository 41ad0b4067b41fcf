/*
 * Shows a preview for the highlighted game. UpdateSelection loads that game's asset bundle and
 * pulls four screenshots and a language-specific logo from it. Update then cycles the screenshots
 * on selectionImage. ClearSelection puts the default textures back and unloads the bundle. A
 * selectionID of -1 means nothing is loaded, and Update, UpdateSelection and ClearSelection all
 * check it.
 */
using UnityEngine;

public class GameSelectionManager : MonoBehaviour {

	//declaration of gui textures
	public GUITexture selectionImage;
	public GUITexture selectionLogo;
	public Texture defaultImage;
	public Texture defaultLogo;

	private GameStateMaster masterState;
	private GameOptions gameOptions;

    private AssetBundle selectionBundle;
	private Texture[] screeshots;
	/// <summary>
	/// -1 means no bundle is loaded, so Update returns early and nothing gets unloaded.
	/// </summary>
	private short selectionID = -1;

	private short currentScreenshot;
	private float lastScreenChange;
	private float screenChangeSpeed = 1.0f;

	/// <summary>
	/// Added to selectionID to give the bundle's numeric id. Selection 2 loads Game2.unity3d with
	/// id 17.
	/// </summary>
	private short idOffset = 15;

	// Use this for initialization
	void Start () {
		//load images
		screeshots = new Texture[4];
		//look for game master state
		GameObject stateObject = GameObject.Find("GameStateMaster");
		GameObject optionsObject = GameObject.Find("GameOptions");
		masterState = (GameStateMaster)stateObject.GetComponent(typeof(GameStateMaster));
		gameOptions = (GameOptions)optionsObject.GetComponent(typeof(GameOptions));
	}

	// Update is called once per frame
	void Update () {
        if (selectionID == -1)
            return;

		if (Time.time-lastScreenChange>screenChangeSpeed){
			// Wraps through 0,1,2,3,0. A null screenshot leaves the previous texture up for
			// another interval.
			currentScreenshot=(short)(currentScreenshot==3?0:currentScreenshot+1);
			if(screeshots[currentScreenshot]!=null)
				selectionImage.texture = screeshots[currentScreenshot];
			lastScreenChange = Time.time;
		}
	}

    public void UpdateSelection(int selection)
    {
        //unload bundle if needed
        if (selectionID > -1)
        {
            // Frees the previous game's bundle, using the same path and id it was loaded with,
            // before a new one replaces it.
            WiiDVDFile.UnloadAssetBundle("/Bundles/MainMenu/Games/Game" + selectionID + ".unity3d", (ushort)(selectionID+idOffset));
        }

        selectionImage.texture = defaultImage;
        selectionLogo.texture = defaultLogo;
		selectionID = (short)selection;

		string bundlePath = "/Bundles/MainMenu/Games/Game"+selectionID+".unity3d";

		selectionBundle = WiiDVDFile.LoadAssetBundle(bundlePath,(ushort)(selectionID+idOffset), 0xffff, masterState.bigLanguageBuffer);
		
		// If the load fails, the default textures stay and selectionID goes back to -1.
		if (!selectionBundle)
		{
			ClearSelection();
			return;
		}

        for (short i = 0; i < 4; i++)
        {
			string actualScreenshot="Screenshot"+i;
            screeshots[i] = selectionBundle.Load(actualScreenshot, typeof(Texture)) as Texture;
        }

		OptionsData optionsData=gameOptions.getOptionsData();
		// The logo asset name is "Logo" followed by the language value from the options.
		selectionLogo.texture =selectionBundle.Load("Logo"+optionsData.language, typeof(Texture)) as Texture;
		selectionImage.texture = screeshots[0];
		currentScreenshot=0;
		lastScreenChange = Time.time;
	}

	public void ClearSelection(){
		selectionImage.texture = defaultImage;
		selectionLogo.texture = defaultLogo;
		//unload bundle if needed
        if (selectionID > -1)
        {
            WiiDVDFile.UnloadAssetBundle("/Bundles/MainMenu/Games/Game" + selectionID + ".unity3d", (ushort)(selectionID + idOffset));
        }
		selectionID = -1;
	}
}
