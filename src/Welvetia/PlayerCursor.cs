/*
 * Draws a cursor for each of four players. Update maps each remote's pointer to screen pixels,
 * OnGUI draws that player's texture centred there, and GetCurrentPosition returns the last mapped
 * point.
 */
using UnityEngine;

public class PlayerCursor : MonoBehaviour
{
	private Vector2[]		lastPosition = new Vector2[4];
	private Vector2[]		currentPos = new Vector2[4];
	public Texture2D[] 		playersCursor;
	public float 			cursorSize;
	// Use this for initialization
	void Start ()
	{
		for( byte i=0; i<4; ++i )
		{
		    WiiInput.SetPosParam( (uint)i, 0.1f, 0.8f );
		}

		// Scales the size against a 640-pixel-wide screen: 32 becomes 64 at 1280 wide.
		cursorSize = cursorSize * Screen.width / 640f;
	}
	
	// Follow each remote's pointer (screen pixels, origin bottom-left)
	void Update ()
	{
		for( int playerNumber=0; playerNumber < 4; ++playerNumber )
		{
			Vector2 position = WiiInput.GetControllerState( (uint)playerNumber ).position;
			// Maps pointer values from -1..1 to pixels, with x narrowed by 0.75: x=1 lands at
			// 0.875 of the width.
			currentPos[playerNumber] = new Vector2( (0.5f*position.x*0.75f + 0.5f) * Screen.width, (0.5f*position.y + 0.5f) * Screen.height );
		}
	}
	
	void OnGUI ()
	{
		for( int playerNumber=0; playerNumber < 4; ++playerNumber )
		{
			// GUI rects count y from the top, so y is flipped, and the rect is centred on the
			// point.
			Rect cursorPos = new Rect( currentPos[playerNumber].x - cursorSize/2, Screen.height - currentPos[playerNumber].y - cursorSize/2, cursorSize, cursorSize );
			GUI.DrawTexture( cursorPos, playersCursor[playerNumber] );
		}
	}
	
	public Vector2 GetCurrentPosition( int playerNumber )
	{
		return currentPos[playerNumber];
	}
}
