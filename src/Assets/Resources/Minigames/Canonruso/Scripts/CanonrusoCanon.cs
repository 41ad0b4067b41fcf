using UnityEngine;
using System.Collections;

public delegate void CanonSequenceEndedHandler();

// The cannon: after a delay it plays its shot and tells when the shot is over.
public class CanonrusoCanon : MonoBehaviour
{
	public event CanonSequenceEndedHandler CanonSequenceEnded;
	
	public void PlaySequenceDelayed(float delay)
	{
		StartCoroutine(DoPlaySequence(delay));
	}
	
	IEnumerator DoPlaySequence(float delay)
	{
		yield return new WaitForSeconds(delay);
		animation.Play();
		while (animation.isPlaying)
		{
			yield return 0;
		}
		if (CanonSequenceEnded != null)
		{
			CanonSequenceEnded();
		}
	}
}
