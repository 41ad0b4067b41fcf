/*
 * Drives a CPU rope puller by adding a random force between 0.2 and 1.2 every frame.
 */
using UnityEngine;

public class JalalacuerdaCPUPlayer : MonoBehaviour {

  	private JalalacuerdaPlayer player;

  	void  Start (){
		player = GetComponent("JalalacuerdaPlayer") as JalalacuerdaPlayer;
  	}

  	void  Update (){
		float force = Random.Range(0.2f, 1.2f);
		player.AddForce(force);
  	}
}
