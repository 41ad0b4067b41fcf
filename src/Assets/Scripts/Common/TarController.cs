using UnityEngine;

public class TarController : MonoBehaviour {
	
	public Transform Player;
	public float height;
	
	private Vector3 tempPlayer;
	
	// Use this for initialization
	void Start () {
		
		//set up some looping thing
		var anim = GetComponent(typeof(Animation)) as Animation;
		// The Animation must contain a clip named "Take 001".
		anim["Take 001"].wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the player's X and Z at a fixed height. Once Player is gone, this object
		// destroys itself.
		if(Player != null) {
			tempPlayer = Player.position;
			tempPlayer.y = height;
			transform.position = tempPlayer;
		} else {
			Destroy(gameObject);
		}
	}
}
