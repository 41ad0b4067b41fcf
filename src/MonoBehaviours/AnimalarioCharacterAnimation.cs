using UnityEngine;

// The character that turns the player's cryptex: plays its walk up or down.
public class AnimalarioCharacterAnimation : MonoBehaviour {
	
	public string upClip = "MovementUp";
	public string downClip = "MovementDown";
	
	public void MovementUp()
	{
		animation.CrossFade(upClip);
	}
	
	public void MovementDown()
	{
		animation.CrossFade(downClip);
	}
}
