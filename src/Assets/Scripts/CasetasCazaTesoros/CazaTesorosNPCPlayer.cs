/*
 * Computer-controlled treasure hunter that picks a hole by index, runs to it, digs it up to three
 * times and then picks another. A pick outside the range, including a negative one, makes it stand
 * idle before choosing again. Meeting another player also makes it pick a new target.
 */
using UnityEngine;
using System.Collections;

public class CazaTesorosNPCPlayer : MonoBehaviour {
	private MoveController controller;
	private CazaTesorosPlayer objCazaTesorosPlayer;
	private Vector3 movementDirection;
	private CazaTesorosHoleManager objCazaTesorosHoleManager;
	private int targetHole;
	private int numbersOfHoles;
	private int contDigs;
	private bool banToRelax=true;
	
	void Awake () {
		objCazaTesorosHoleManager=FindObjectOfType(typeof(CazaTesorosHoleManager)) as CazaTesorosHoleManager;
		controller=GetComponent(typeof(MoveController)) as MoveController;
		objCazaTesorosPlayer=GetComponent(typeof(CazaTesorosPlayer)) as CazaTesorosPlayer;
		// The first target runs from 0 up to at most 58, because the upper bound is 40 plus 0 to
		// 19 and is exclusive.
		targetHole=Random.RandomRange(0,40+Random.RandomRange(0,20));
	}
	
	void Update () {
		if(objCazaTesorosPlayer.isActive){
			return;
		}
		// Read each frame, so it follows the list the hole manager fills after its start delay.
		numbersOfHoles=objCazaTesorosHoleManager.holes.Length;
		if(targetHole<numbersOfHoles && targetHole>=0){
			movementDirection=objCazaTesorosHoleManager.holes[targetHole].transform.position-transform.position;
			// Within 0.5 units counts as arrived. Until then it keeps running toward the hole.
			if(Vector3.Distance(transform.position,objCazaTesorosHoleManager.holes[targetHole].transform.position)>0.5f)
			{
				controller.currentMovementType=MovementType.Running;
				controller.targetDirection=movementDirection;	
			}
			else if( objCazaTesorosPlayer.collisionControl.digTarget!=null && contDigs<3){
				objCazaTesorosPlayer.Dig();
				contDigs++;			
			}			
			else{
				// With 64 holes this draws from -15 up to 63 plus 0 to 14. Draws outside 0 to 63
				// lead to Relax on the next frame.
				targetHole=Random.Range(-15,numbersOfHoles+Random.RandomRange(0,15));
				contDigs=0;
			}
			// A playerTarget with this object's own name is ignored.
			if(objCazaTesorosPlayer.collisionControl.playerTarget!=null && 
				objCazaTesorosPlayer.collisionControl.playerTarget.name!=transform.name){
				targetHole=Random.Range(-15,numbersOfHoles+Random.RandomRange(0,15));
				contDigs=0;
			}
		}
		else if(banToRelax==true){
			StartCoroutine("Relax");
		}
		
	}
	
	/// <summary>
	/// Runs to completion in the frame it starts, because the only yield comes last. So banToRelax
	/// is false only inside this call and never blocks a later Relax.
	/// </summary>
	IEnumerator Relax(){
		banToRelax=false;
		controller.currentMovementType=MovementType.Idle;
		targetHole=Random.Range(-15,numbersOfHoles+Random.RandomRange(0,15));
		banToRelax=true;
		yield return 0;
	}
}
