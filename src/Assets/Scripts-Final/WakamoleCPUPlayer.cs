/*
 * Steers a computer-controlled player. A coroutine runs every timeOfWaiting seconds until the
 * manager finishes, and either picks a mole target or turns the vector to that target into a
 * per-axis direction. Update then pushes the rigidbody along that direction, acting only while the
 * manager state is Running.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (WakamolePlayer))]
[AddComponentMenu("Scripts/WakaMole/WakamoleCPUPlayer")]
public class WakamoleCPUPlayer : MonoBehaviour{

	public enum State{
		Waiting = 100,
		Scanning = 101,
		Attacking = 102,
		Guarding = 103
	}
	
	private WakamoleManager manager;
	private WakamolePlayer player;
	private bool isTargetAPlayer;
	public Transform target;
	private bool lookingForTarget = true;
	private Vector3 directionMovement;
	public byte directionMovementFactor = 4;
	private Vector3 path;
	private bool nextPush;
	private float timeOfWaiting = 0.01f;
	private byte minTargetDistance = 1;
	private float moveSpeed = 1;
	private float timeSleep;
	private float timeDelay = 0.07f;
	
	void Start(){
		manager = FindObjectOfType(typeof(WakamoleManager)) as WakamoleManager;
		player = GetComponent(typeof(WakamolePlayer)) as WakamolePlayer;
		
		StartCoroutine(IACoroutine());
	}
	
	IEnumerator IACoroutine(){
		
		while(manager.state != WakamoleManager.State.Finish){
			yield return new WaitForSeconds(timeOfWaiting);
			
			if(manager.state == WakamoleManager.State.Running){
				
				if(lookingForTarget){
					ScanMoles();
				}else{
					
					// Outside minTargetDistance, path is refreshed only while the target mole is
					// showed, otherwise a rescan is requested; inside it, path keeps its last
					// value.
					if(Vector3.Distance(transform.position, target.position) > minTargetDistance){
						if(isTargetAPlayer){
							if((target.GetComponent(typeof(WakaMoleMole)) as WakaMoleMole).showed){
								path = target.position - transform.position;
							}else{
								lookingForTarget = true;
							}
						}else{
							path = Vector3.zero;
							lookingForTarget = true;	
						}
					}
						
					path.y = 0;
						
					// Each axis becomes the sign of path times moveSpeed, so a path of (3,0,-0.5)
					// gives a direction of (1,0,-1).
					directionMovement.z = path.z > 0 ? moveSpeed : (path.z < 0 ? -moveSpeed : 0);
					directionMovement.x = path.x > 0 ? moveSpeed : (path.x < 0 ? -moveSpeed : 0);
				}		
			}
		}
	}
	
	void Update(){
		if(manager.state == WakamoleManager.State.Running){
			// timeSleep holds the time of the last push, so force is applied at most once per
			// timeDelay (0.07 s). The force is direction / 4, e.g. (0.25,0,-0.25).
			if(player.isMoving && (Time.time - timeSleep) > timeDelay && !nextPush){
				player.SetDirection(directionMovement);
				rigidbody.AddForce((Vector3) (directionMovement / directionMovementFactor), ForceMode.Force);
				timeSleep = Time.time;
			}
		}	
	}
	
	public void ScanMoles(){
		// The int Range excludes 9, so 1..8 is drawn and a new target is sought half the time.
		// Each pass tries a random mole, and the last pass takes any mole, shown or not.
		if(Random.Range(1,9) % 2 == 0){
			isTargetAPlayer = true;
			int number;
			WakaMoleMole[] array = FindObjectsOfType(typeof(WakaMoleMole)) as WakaMoleMole[];
			
			for(int i = 0; i < array.Length; i++){
				
				number = Random.Range(0,array.Length);
			
				if(array[number].showed){
					lookingForTarget = false;
					target = array[number].transform;
					break;
				}
				
				if(i == (array.Length - 1)){
					lookingForTarget = false;
					target = array[Random.Range(0,array.Length)].transform;
					break;
				}
			}
		}
	}
}
