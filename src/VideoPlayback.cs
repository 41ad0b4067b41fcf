/*
 * Plays one movie file on the Wii and then loads the scene named in nextScene. Start caches the
 * state master and the options data; Update prepares the file once, starts playback once, then
 * loads the next scene when playback has ended or, if skipVideo is set, when A is released during
 * playback. The state master is told of the load when the movie is stopped early or when the next
 * scene is TitleScreen.
 */
using UnityEngine;

public class VideoPlayback : MonoBehaviour
{
	public string videoName = "";
	public string nextScene = "";
	public bool skipVideo = false;
	public bool fadeToWhite = false;
	private bool wideScreenActive = false;
	private bool videoisPrepared = false;
	/// <summary>
	/// Counts Play calls so playback starts only once; once nonzero, a movie that is no longer
	/// playing is treated as finished.
	/// </summary>
	private byte playCount = 0;
	private OptionsData optionsData;
	private GameOptions gameOptions;
	private GameStateMaster stateMaster;
	
	void Start()
	{
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		if (gameOptions)
		{
			optionsData = gameOptions.getOptionsData();
		}
	}
	
	void Update()
	{
		TurnControllersOff();
		wideScreenActive = WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.Widescreen ? true : false;
	  	if (!videoisPrepared && videoName != "")
		{
			if (videoName == "Tournament")
			{
				// Language 1 gives "Video/Tournament_ENG.thp" and 2 gives the _POR file; other
				// values prepare nothing, yet the flag below is still set.
				switch (optionsData.language)
				{
					case 0:
						WiiMoviePlayer.Prepare( "Video/" + videoName + ".thp", false, 0 ); break;
					case 1:
						WiiMoviePlayer.Prepare( "Video/" + videoName + "_ENG.thp", false, 0 ); break;
					case 2:
						WiiMoviePlayer.Prepare( "Video/" + videoName + "_POR.thp", false, 0 ); break;
				}
			}
			else
			{
		  		WiiMoviePlayer.Prepare( "Video/" + videoName + ".thp", false, 0 ); //load movie file
			}
			videoisPrepared = true;
		}
		
		if (videoisPrepared && playCount == 0 && !WiiMoviePlayer.IsPlaying()) //if the video is NOT playing...
		{
			if (wideScreenActive) //If we are on a widescreen monitor...
				WiiMoviePlayer.Play( 0, 0, 640, 480); //play movie in full screen
			else
				WiiMoviePlayer.Play( 0, 40, 640, 368); //play movie letterboxed
				
			playCount++;
		}
		
		
		
		WiiRemote state = WiiInput.GetControllerState( 0 );
		
		// && binds tighter than ||, so this is either (ended after starting) or (skip allowed,
		// playing, A released).
		if ( !WiiMoviePlayer.IsPlaying() && playCount > 0 || skipVideo && WiiMoviePlayer.IsPlaying() && state.GetButtonUp( WiiButton.A ) ) //if the movie has stopped playing
		{
			if (fadeToWhite)
			{
				Camera.main.backgroundColor = Color.white;
			}
			
			// Only the skip case reaches here with the movie still playing.
			if (WiiMoviePlayer.IsPlaying())
			{
				WiiMoviePlayer.Stop();
				stateMaster.iWillBeLoadingALevel();
			}
			else if (nextScene == "TitleScreen")
			{
				stateMaster.iWillBeLoadingALevel();
			}
			Application.LoadLevel( nextScene ); //load the next scene
		}
	}
	
	void TurnControllersOff() //ALWAYS call Wii functions when not in editor, crashes result otherwise
	{
		// Runs outside the editor only, for each of the four controller slots that reports a
		// device.
		if (!Application.isEditor)
		for (uint index = 0; index < 4; index++)
		if ((int)WiiInput.GetControllerState(index).deviceType != (int)WiiInput.DeviceType.None)
		WiiInput.DisableDPD(index);
	}
}
