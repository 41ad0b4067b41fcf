/*
 * Slides the object along its local x at 2.5 units per second. A moveDir of 1 moves it toward
 * negative x, IsHit stops it, and powerUP stays -1 until PowerUP sets a type.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasDynamicTarget")]
public class DianasDynamicTarget : MonoBehaviour {
	
	private float speedMov = -2.5f;
	private float moveDir = 1.0f;
	private int powerUP = -1;
	
	
	void Update () {
		transform.Translate(speedMov * Time.deltaTime * moveDir, 0, 0);	
	}
	
	public int IsPowerUP() {
		return powerUP;
	}
	
	public void setDirection( float newDir ){
		moveDir = newDir;
	}
		
	public void PowerUP( int puType ){
		powerUP = puType;
	}
	
	public void IsHit(){
		speedMov = 0;
	}

}
