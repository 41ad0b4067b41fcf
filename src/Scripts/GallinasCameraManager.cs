/*
 * Plays a one-off intro camera move: after a one-second pause the object glides to targetObj over
 * timeIntro seconds via iTween, and zoomOutFinished turns true one second into that move.
 */
using UnityEngine;
using System.Collections;

public class GallinasCameraManager : MonoBehaviour {
    public Transform[] cameraPoints;
    public bool zoomOutFinished;
    public Transform targetObj;
    float timeIntro = 3;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(DoPlayIntro());
	}

    IEnumerator DoPlayIntro()
    {
        yield return new WaitForSeconds(1.0f);
        iTween.MoveTo(gameObject, targetObj.position, timeIntro);
        yield return new WaitForSeconds(1.0f);
        zoomOutFinished = true;
        yield return new WaitForSeconds(3);
        
    }
}
