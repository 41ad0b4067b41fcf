using UnityEngine;

// The human's half of ParesPlayer: the remote's pointer moves the cursor, B turns the card under it.
public partial class ParesPlayer
{
	private void GetPlayerInput()
	{
		//	Pointer in 0..1 of the screen (origin bottom-left), mapped as CommonRemoteControl maps it; 0,0 while it points nowhere
		Vector2 irPos = WiiInput.GetControllerState((uint)playerNumber).position;
		float posOffset = (irPos.magnitude > 0) ? 0.5f : 0.0f;
		pos.x = Mathf.Clamp01(0.5f * irPos.x * 0.75f + posOffset);
		pos.y = Mathf.Clamp01(0.5f * irPos.y + posOffset);
		
		if(commonRemoteControl.GetButtonDown(playerNumber, WiiButton.B) && bandDoRay && !killCursor)
			SelectCard(new Vector3(pos.x * Screen.width, pos.y * Screen.height, 0.0f));
	}
}
