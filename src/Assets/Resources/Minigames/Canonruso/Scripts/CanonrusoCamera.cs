using UnityEngine;
using System.Collections;

public delegate void CameraMoveEndedHandler(string target);

// The camera goes from where it is to the target of that name (position and rotation) in duration seconds, after
// delay seconds, then tells which target it reached. A new move replaces the one under way.
public class CanonrusoCamera : MonoBehaviour
{
	public event CameraMoveEndedHandler MoveEnded;
	
	public Transform[]				targets;
	
	int								currentMove;
	
	public void MoveToTarget(string target, float duration, float delay)
	{
		Transform goal = null;
		foreach (Transform t in targets)
		{
			if (t.name == target) goal = t;
		}
		currentMove++;
		StartCoroutine(DoMove(currentMove, target, goal, duration, delay));
	}
	
	IEnumerator DoMove(int move, string target, Transform goal, float duration, float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		Vector3 fromPosition = transform.position;
		Quaternion fromRotation = transform.rotation;
		float elapsed = 0;
		while (elapsed < duration && move == currentMove)
		{
			transform.position = Vector3.Lerp(fromPosition, goal.position, elapsed / duration);
			transform.rotation = Quaternion.Slerp(fromRotation, goal.rotation, elapsed / duration);
			yield return 0;
			elapsed += Time.deltaTime;
		}
		if (move != currentMove)
		{
			yield break;
		}
		transform.position = goal.position;
		transform.rotation = goal.rotation;
		if (MoveEnded != null)
		{
			MoveEnded(target);
		}
	}
}
