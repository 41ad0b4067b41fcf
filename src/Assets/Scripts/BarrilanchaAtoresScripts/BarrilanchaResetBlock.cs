using UnityEngine;

[AddComponentMenu("Scripts/Avion/Control/ResetBlock")]
public class ResetBlock : MonoBehaviour {
	//Calculate Percent for the random block
	public float[] percentBox; 
	private int boxSet; 
	public BlockConstructor blockConstructor;
	
	//Containers where the block are instatiated (1 per type)
	public Transform[] NPCContainers;
	public AvionGameState gameStateManager;
	private AvionObstacles obstacles;

	//Position Reset
	private Vector3 myPositionReset;

	//Variable acrivar sonido
	private bool sound;
	
	/// <summary>
	/// Runs in Awake, so gameStateManager must already be set in the Inspector.
	/// </summary>
	void Awake () {
		
		//Setting the position where the blocks are moved off screen
		myPositionReset = gameStateManager.positionResetBlocks;
	}
	void Start () {}
	
	/**
	 * BlockInvisible calls this function when the game object it's attached to goes off-screen
	 * Re-Position the current block off-screen to be used again
	 */
	public void AlertOnBecameInvisible(){
		// Report the obstacle as passed first. Then detach the block so it stops following its
		// container, and park it at the shared reset point for reuse.
		blockConstructor.ObstaclePassed();		
		transform.parent = null;					
		transform.position = myPositionReset;
	}
}

[AddComponentMenu("Scripts/Avion/Control/RotateWorld")]
public class RotateWorld : MonoBehaviour {
	public float speed;
	public float currentSpeed;
	public float initialRotation;
	public float changeBlockRotation;
	public BlockConstructor blockConstructor;

	// Use this for initialization
	void Start () {
		
		currentSpeed=0;
		// The first new-block request happens changeBlockRotation degrees after the starting
		// angle.
		initialRotation=transform.localEulerAngles.y+changeBlockRotation;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		//Speed up the wheel
		if (currentSpeed < speed) {
			// Accelerates by 10 degrees per second each second until it reaches speed. The last
			// step can overshoot it slightly.
			currentSpeed += Time.deltaTime * 10.0f;
			
		}
		transform.Rotate(0,currentSpeed * Time.deltaTime,0, Space.Self);
		
		// Every 30 degrees the wheel turns requests one new block. The -1 gives one degree of
		// slack. For example, with a target of 60 it fires at 59 and the next target becomes 90.
		if (transform.localEulerAngles.y >= initialRotation-1){
			// localEulerAngles.y stays within 0-360, so past 360 the angle and the target restart
			// together.
			if(initialRotation>=360){
				initialRotation=30;	
				transform.localEulerAngles=new Vector3(0,0,0);
			}else{
				initialRotation+=30;	
			}
			//Cuando pasa sobre la valla, pide un nuevo obstaculo
			blockConstructor.GetNextBlock();
		}
		
	}
}
