/*
 * Runs a magician figure in a loop: after a 0.6 s start delay it plays its animation and, when the
 * clip ends, SmokeWall spawns particles and sound, moves it to y = -10 and picks a random 5 to 10
 * s pause; after that pause Update moves it to a random waypoint facing the centre and DoMagic
 * repeats the effect and animation. Invoke drives the timing, and Waiting holds the state between
 * steps.
 */
using UnityEngine;

public class SumoGameMaster : MonoBehaviour
{
    public Transform particles;
    public Transform center;
    public Transform[] wayPoints;
    private SumoAudioContainer audioContainer;
    private Animation myAnimation;
    enum State
    { Starting = 101, GameRunning, Waiting }
    private State state;
    private float timeSleep;
    private float timeDelay = 0.6f;//--for starting appearence

    void Start()
    {
        audioContainer = FindObjectOfType(typeof(SumoAudioContainer)) as SumoAudioContainer;
        myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
        audioContainer.PlayMagicianStartingSound(Camera.main.transform);
        state = State.Starting;
        timeSleep = Time.time;
    }

    void Update()
    {
        switch (state)
        {
            case State.Starting:
                if (Time.time - timeSleep > timeDelay)
                {
                    myAnimation.Play("Take 001");
                    // Invoke looks SmokeWall up by name, so this string must match the method
                    // name.
                    Invoke("SmokeWall", myAnimation.clip.length);
                    state = State.Waiting;
                }
                break;

            case State.GameRunning:
                if (Time.time - timeSleep > timeDelay)
                {
                    // Integer Random.Range excludes its upper bound, so any waypoint index from 0
                    // to Length - 1 can be chosen.
                    transform.position = wayPoints[Random.Range(0, wayPoints.Length)].position;
                    transform.LookAt(center.position);
                    DoMagic();
                    state = State.Waiting;
                }
                break;

            case State.Waiting:
                //-- Waiting for the particles go off
                break;
        }
    }

    void DoMagic()
    {
        MagicEffect();
        myAnimation.Play("Take 001");
        Invoke("SmokeWall", myAnimation.clip.length);
    }

    void SmokeWall()
    {
        MagicEffect();
        transform.position = new Vector3(0f, -10f, 0f);
        timeDelay = Random.Range(5f, 10f);//-- next game master coming to use magic
        timeSleep = Time.time;
        state = State.GameRunning;
    }

    void MagicEffect()
    {
        Instantiate(particles, transform.position, Quaternion.identity);
        audioContainer.PlayMagicianSound(Camera.main.transform);
    }
}
