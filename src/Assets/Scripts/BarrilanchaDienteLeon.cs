/*
 * Gives this particle animator a random force on each axis at start, and turns the emitter on once
 * a player enters the trigger.
 */
using UnityEngine;

public class BarrilanchaDienteLeon : MonoBehaviour
{
    private ParticleEmitter dienteLeonEmitter;
    private ParticleAnimator dienteLeonAnimator;

    void Start()
    {
        dienteLeonEmitter = transform.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
        dienteLeonAnimator = transform.GetComponent(typeof(ParticleAnimator)) as ParticleAnimator;

        // Integer Random.Range excludes its maximum, so each axis gets 3 or 4.
        dienteLeonAnimator.rndForce = new Vector3(UnityEngine.Random.Range(3, 5), UnityEngine.Random.Range(3, 5), UnityEngine.Random.Range(3, 5));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            dienteLeonEmitter.emit = true;          
        }
    }
}
