/*
 * Plays a decorative animation after a random wait. Looping objects then schedule the next play,
 * and others remove this component.
 */
using UnityEngine;

public class FruitsFlowers : MonoBehaviour
{
    private Animation myAnimation;

    public bool loop;
    private float timeSleep;
    private float timeDelay;
    public float minTimeOfWait = 2.0f;
    public float maxTimeOfWait = 5.0f;

    void Start ()
    {
        myAnimation = GetComponent(typeof(Animation)) as Animation;
        SetNextRandomTimeOfWait();
    }

    void Update ()
    {
        if ((Time.time-timeSleep) > timeDelay) {
            myAnimation.Play();
            if (loop) {
                SetNextRandomTimeOfWait();
            } else {
                // Removes only this script component, so the played animation and the object
                // remain.
                Destroy(this);
            }
        }
    }

    void SetNextRandomTimeOfWait ()
    {
        timeSleep = Time.time;
        // Adds the "Take 001" clip length, so with a 2 to 5 second wait the next play starts that
        // many seconds after the clip ends.
        timeDelay = Random.Range(minTimeOfWait, maxTimeOfWait) + myAnimation["Take 001"].length;
    }
}
