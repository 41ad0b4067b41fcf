/*
 * Plays one random crash clip at this barrel when another player's collider enters its trigger,
 * then ignores hits until that clip has finished.
 */
using UnityEngine;
using System.Collections;

public class BarrilanchaDetect : MonoBehaviour
{
    private BarrilanchaSound barrilanchaSound;
    public AudioSource barrelCrash;
    private bool playBarrel = true;

    void Start()
    {
        barrilanchaSound = FindObjectOfType(typeof(BarrilanchaSound)) as BarrilanchaSound;
    }

    void OnTriggerEnter(Collider other)
    {
        // The name test ignores colliders whose object has the same name as this one.
        if (other.tag == "Player" && other.name != gameObject.name && playBarrel)
        {
            playBarrel = false;
            barrelCrash = barrilanchaSound.audioManager.PlayRandomBox(barrilanchaSound.barrelCrash, gameObject.transform, 1f, 1f, false, false);
            StartCoroutine(DoPlayPlayerSound());
        }
    }

    IEnumerator DoPlayPlayerSound()
    {
        // playBarrel reopens only after the clip that PlayRandomBox returned has had time to
        // finish.
        yield return new WaitForSeconds(barrelCrash.clip.length);
        playBarrel = true;
        yield return 0;
    }
}
