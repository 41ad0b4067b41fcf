/*
 * Plays an idle animation, and once the game state reports play, cycles random animations. Each
 * one cross-fades in, runs for a random time, fades back to idle, and the next is scheduled after
 * a random idle gap. Update starts it when its time is reached.
 */
using UnityEngine;
using System.Collections;

public class PorquizaGameMaster : MonoBehaviour {

	public float[] animationTimeRange = { 1.0f, 2.0f };
	public float[] animationIdleRange = { 0.2f, 0.5f };
	
	public string IdleAnimation;
	public string[] animations;
	
	public PorquizaGamestate gameState;
	
	private Animation animationController;
	/// <summary>
	/// -1 means no animation is scheduled.
	/// </summary>
	private float nextAnimation = -1;
	
	// Use this for initialization
	void Start ()
	{
		animationController = (Animation) gameObject.GetComponentInChildren(typeof(Animation));
		animationController.Play(IdleAnimation);
		StartCoroutine( Initialize() );
	}

	// Update is called once per frame
	void Update ()
	{
		// The sentinel also stops new coroutines from starting every frame while one is playing.
		if (nextAnimation == -1) return;
		if (Time.time > nextAnimation) {
			StartCoroutine( RandomAnimation() );
		}
	}
	
	IEnumerator Initialize ()
	{
		while (true) {
			
			// Polls every 0.1 s until play begins, then starts the first cycle once.
			while (!gameState.IsPlaying())
				yield return new WaitForSeconds(0.1f);
			
			StartCoroutine( RandomAnimation() );
			break;
		}
	}
	
	IEnumerator RandomAnimation ()
	{
		while (true) {
			// Clearing the schedule first keeps Update from starting an overlapping cycle during
			// the wait.
			nextAnimation = -1;
			animationController.CrossFade( animations[Random.Range(0, animations.Length)] );
			yield return new WaitForSeconds( Random.Range(animationTimeRange[0], animationTimeRange[1]) );
			animationController.CrossFade( IdleAnimation );
			// Example: an idle range of 0.2–0.5 s means the next random animation starts that long
			// after idle resumes.
			nextAnimation = Time.time + Random.Range(animationIdleRange[0], animationIdleRange[1]);
			break;
		}
	}
}
