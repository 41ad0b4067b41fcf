/*
 * Hands the celebrationSnd clips to AudioManager.PlayRandomBox at the main camera whenever Goal is
 * called; the AudioManager is looked up once in Start.
 */
using System.Collections;
using UnityEngine;

#region

#endregion

public class FutbolitoGameMaster : MonoBehaviour
{
    public AudioClip[] celebrationSnd;
    private AudioManager sndManager;

    private void Start()
    {
        sndManager = FindObjectOfType(typeof (AudioManager)) as AudioManager;
    }

    public void Goal()
    {
        StartCoroutine(GoalAnimationCoroutine());
    }

    private IEnumerator GoalAnimationCoroutine()
    {
        sndManager.PlayRandomBox(celebrationSnd, Camera.main.transform, 1.0f, 1.0f, false, false);
        yield return new WaitForEndOfFrame();
    }
}
