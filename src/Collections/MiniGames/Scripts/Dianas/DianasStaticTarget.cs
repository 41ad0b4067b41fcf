/*
 * Animates a static target after it is hit, and any power-up shown on it. Plain targets flip 90
 * degrees about rotationVector in 0.2 seconds. Hares instead spin their geometry for 1 second
 * after a hit, or flip by themselves after a random 0 to 5 second wait; they flip about X and
 * alternate direction each time. A spawner-placed power-up expires after 2 seconds. While present,
 * it is mirrored into lastPowerUp, which DianasPlayer reads.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasStaticTarget")]
public class DianasStaticTarget : MonoBehaviour {

	public bool isHare;
	public GameObject hareGeometry;
	public float hideTime;
	public GameObject powerUPIndicator;
	public Vector3 rotationVector;

	private bool moveAnim;
	private bool hiding;
	private float currenTime;
	private int direction = 1;
	private bool hideHare;
	private float timeToHide;
	private float spinTime;
	private float currentAngle=0F;
	
	public int powerUp =-1;
	public int lastPowerUp = -1;
	private float powerUpTime;
	 	
	private Quaternion initialRot;
	private Vector3 initialPos;
	private DianasTarget hitTarget;


	void Start () {
		 
		hitTarget = (DianasTarget)transform.GetComponent(typeof(DianasTarget));
		
		// Clears a power-up given a value other than -1 in the inspector.
		if(powerUPIndicator){
		  RemovePowerUp();
		}
		timeToHide = 5F*Random.value;
			
	
		// DianasPlayer treats "Balloon" objects as static targets when collecting power-ups.
		tag = "Balloon";
	
		if(isHare){
			direction = 1;
			initialRot = hareGeometry.transform.localRotation;
			initialPos = hareGeometry.transform.localPosition;
		}

		if(rotationVector.magnitude == 0.0f){
			rotationVector = Vector3.right;
		}
	}
	
	void Update () {
		// IsHit clears powerUp but leaves lastPowerUp, so checkPowerUP, which runs right after the
		// hit, can still read it.
		if(powerUp!=-1){
			powerUpTime+=Time.deltaTime;
			lastPowerUp = powerUp;
			if(powerUpTime>=2){
				RemovePowerUp();
			}
		}
		
		if(isHare){
			if(moveAnim && !hideHare){
				if(spinTime<1){
					// Spin speed falls from 1170 degrees per second by 920 per second of spin:
					// 1170 at the start, 710 at 0.5 seconds, about 250 near 1.
					hareGeometry.transform.Rotate(0,0,(1170f-(spinTime*920))* Time.deltaTime);
					spinTime+=Time.deltaTime;
				}else{
					hareGeometry.transform.localPosition = initialPos;
					hareGeometry.transform.localRotation = initialRot;
					hideHare = true;
					moveAnim = false;
					spinTime = 0;
					currenTime = 0;
				}
			}
			
			if(hideHare){
				if(currenTime < 0.2f){
					// 90 degrees over 0.2 seconds is 450 degrees per second.
					currentAngle+=(90F/0.2F)*Time.deltaTime;
					transform.Rotate((90F/0.2F)*direction*Time.deltaTime,0f,0f);
					currenTime +=Time.deltaTime;
				}else{
					hideHare = false;
					if(direction == 1){
						transform.eulerAngles = Vector3.zero;
					}else{
						// Rotates by the part of 90 degrees not yet covered, which is negative
						// after an overshoot.
						transform.Rotate((90.0f-currentAngle)*direction,0f,0f);	
					}
					direction*=-1;
					hitTarget.staticReturned();
					currenTime=0;
					currentAngle=0;
				}
			}
			
			if(!moveAnim && !hideHare){
				currenTime+=Time.deltaTime;
				if(currenTime > timeToHide){
					hitTarget.IsHit (true, -1);
					// IsHit on the line above sets moveAnim, so it is cleared again to skip the
					// spin for a self-triggered flip.
					moveAnim = false;
					currenTime = 0;
					timeToHide = 5F*Random.value;
					hideHare = true;
				}
			}
	
		}else{
			if(moveAnim){
				// Also removes a power-up placed while the target was down, and its lastPowerUp.
				RemovePowerUp();
				if(currenTime < 0.2f){
					currentAngle+=(90F/0.2F)*Time.deltaTime;
					transform.Rotate(rotationVector*((90F/0.2F)*direction*Time.deltaTime));
					currenTime +=Time.deltaTime;
				}else{
					moveAnim = false;
					// Corrects frame overshoot: if currentAngle reached 94.5, this rotates back by
					// 4.5 degrees.
					transform.Rotate(rotationVector*((90.0f-currentAngle)*direction));
					 
					// A flip with direction -1 starts the hideTime wait before a flip with
					// direction 1. That flip sets direction to -1 and calls staticReturned, so the
					// target can be hit again.
					if(direction == -1){
						hiding = true;
						direction = 1;
					}else{
						direction = -1;
						hitTarget.staticReturned();
					}
					currenTime=0;
					currentAngle=0;
				}
			}
			if(hiding){
				currenTime+=Time.deltaTime;
				if(currenTime >=hideTime){
					moveAnim = true;
					hiding = false;
					currenTime = 0;
				}
			
			}
		}
	}
	
	public void IsHit(){
		moveAnim = true;
		if(powerUp !=-1){
			powerUp = -1;
			Destroy(powerUPIndicator);
		}
	}
	
	private void RemovePowerUp(){
		if(powerUp != -1){
		  powerUpTime=0F;
		  Destroy(powerUPIndicator);
		  powerUp = -1;
		  lastPowerUp=-1;
		}
	}
}
