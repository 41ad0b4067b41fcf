using UnityEngine;

// A player of the tug of war: its medal points, its side and the force it pulls with
public class JalalacuerdaPlayer : MonoBehaviour {
	
	public enum Characters {Chavo, Quico, Nhonho, Popis}
	
	public int playerIndex;
	public int medals;
	public bool isAlone;
	public bool isHuman;
	public Characters character;
	
	float currentForce = 0f;
	float totalForce = 0f;
	
	// Force since the last medal passed, and in the whole game
	public float CurrentForce { get { return currentForce; }}
	public float TotalForce { get { return totalForce; }}
	
	public void  AddForce ( float force  ){
		if (JalalacuerdaGame.current.CurrentState != JalalacuerdaGame.States.Playing) {
			return;
		}
		currentForce += force;
		totalForce += force;
		if (isAlone) {
			JalalacuerdaGame.current.AddToAloneForce(force);
		} else {
			JalalacuerdaGame.current.AddToPlayersForce(force);
		}
	}
	
	public void  ResetForce (){
		currentForce = 0f;
	}
}
