/*
 * Shows the camera's inspector viewport only during play. While starting, paused or after the
 * HUD's end, the MainCamera-tagged camera fills the screen and any other collapses to zero size.
 */
using UnityEngine;

public class Pinata2CameraController : MonoBehaviour
{
	enum CameraState {playing, paused, starting}
	CameraState state;
	Rect originalViewPort;
	HudManager hudManager;
	public Pinata2GameState gameState;
	
	void Start () {
		gameState = (Pinata2GameState)FindObjectOfType(typeof(Pinata2GameState));
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		state = CameraState.starting;
		// Saved before the rect is overwritten, so it can be restored when play resumes.
		originalViewPort = camera.rect;
		
		// Fixing full screen conflict
		if(tag == "MainCamera")
			camera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
		else
			camera.rect = new Rect(0.0f, 0.0f, 0f, 0f);
	}
	
	void Update () {
		switch(state)
		{
		case CameraState.playing:
		// Play continues unless time is stopped or the end screen is done.
		if(Time.timeScale > 0 && !gameState.hudManager.endDone)
			break;
		
		// Fixing full screen conflict
		if(tag == "MainCamera")
			camera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
		else
			camera.rect = new Rect(0.0f, 0.0f, 0f, 0f);
		
		state = CameraState.paused;
		break;
	
		case CameraState.paused:
		if(Time.timeScale > 0 && !gameState.hudManager.endDone)
		{
			camera.rect = originalViewPort;
			state = CameraState.playing;
		}
		break;
		
		case CameraState.starting:
		// Leaves the starting state only once the HUD reports Start.
		if(hudManager.GetState() == HUDState.Start)
		{
			camera.rect = originalViewPort;
			state = CameraState.playing;
		}
		break;
		}
	}
}
