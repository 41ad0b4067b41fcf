/*
 * Picks a spectator's animations from the manager's state. While the round is Running it starts a
 * random jump clip whenever the last clip has ended; otherwise it plays a random clap or cheer,
 * and only the clap once the manager reaches Ending.
 */
using UnityEngine;

public class SaltaLaCuerdaPaty : MonoBehaviour {

	private SaltaLaCuerdaManager	manager;
	private Animation				myAnimation;
	private int								randomNumber;
	// Use this for initialization
	void Start () {
		manager = FindObjectOfType( typeof( SaltaLaCuerdaManager ) ) as SaltaLaCuerdaManager;
		myAnimation = GetComponent(typeof(Animation)) as Animation;
	}
	
	// Update is called once per frame
	void Update () {
		if (manager.state == SaltaLaCuerdaManager.State.Running) {
			if (!myAnimation.isPlaying) {
			  // The integer overload excludes the upper bound, so this yields 0 or 1.
			  randomNumber = Random.Range( 0, 2 );
			  switch (randomNumber) {
			    case 0:
				  myAnimation.CrossFade("JumpClap");
				  break;
			    case 1:
				  myAnimation.CrossFade("JumpHappy");
				  break;
				}
			}
		}
		else {
			if(!myAnimation.isPlaying) {
			  if(manager.state == SaltaLaCuerdaManager.State.Ending) {
			  	randomNumber = 0;
			  } else {
				  randomNumber = Random.Range( 0, 2 );
			  }
			  switch(randomNumber) {
			    case 0:
				  myAnimation.CrossFade("Clap");
				  break;
			    case 1:
				  myAnimation.CrossFade("Cheer");
				  break;
			  }
			}
		}	
	}
}
