using UnityEngine;
using System.Collections;

public delegate void RopeMoveEndedHandler();

// The rope: one step at a time toward the team (right) or the alone player (left); tells when a step is done
public class JalalacuerdaRope : MonoBehaviour {
	
	public event RopeMoveEndedHandler MoveEnded;
	
	public float stepDistance = 0.5f;
	public float stepTime = 0.5f;
	
	int position = 0;
	
	public int RightSteps { get { return position > 0 ? position : 0; }}
	public int LeftSteps { get { return position < 0 ? -position : 0; }}
	
	public void  MoveRight (){
		StartCoroutine(Move(1));
	}
	
	public void  MoveLeft (){
		StartCoroutine(Move(-1));
	}
	
	IEnumerator  Move ( int direction  ){
		position += direction;
		Vector3 from = transform.position;
		Vector3 to = from + Vector3.right * direction * stepDistance;
		for (float t = 0; t < stepTime; t += Time.deltaTime) {
			transform.position = Vector3.Lerp(from, to, t / stepTime);
			yield return 0;
		}
		transform.position = to;
		if (MoveEnded != null) {
			MoveEnded();
		}
	}
}
