/*
 * Animates one object that reacts when its LaTraesPalomaHolder flags a nearby player: it waits a
 * random delay, flies a two-second arc out and back, then snaps to its start point. Update runs a
 * three-state machine: Waiting watches Alert.isActive, enlaPendexing counts the delay down and
 * picks a random distance and heading, and FlyAway advances pDelta and derives the position from
 * it. Finishing a flight clears the holder's flag.
 */
using System;
using UnityEngine;

public class LaTraesPaloma : MonoBehaviour
{
    public LTPalomaStates state = LTPalomaStates.Waiting;
    public LaTraesPalomaHolder Alert;
    float turn;
    float dist;
    /// <summary>
    /// Flight duration in seconds; fraction = pDelta / tDelta runs from 0 to 1 over the arc.
    /// </summary>
    float tDelta = 2f;
    Vector3 origPos;
    float pDelta;
    float fraction;
    float xDist;
    float zDist;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case LTPalomaStates.Waiting:
                if (Alert.isActive)
                {
                    // Random start delay between 0 and 0.25 seconds.
                    pDelta = UnityEngine.Random.value * 0.25f;
                    state = LTPalomaStates.enlaPendexing;
                }
                break;
            case LTPalomaStates.enlaPendexing:
                pDelta -= Time.deltaTime;
                if (pDelta <= 0)
                {
                    origPos = transform.position;
                    dist = 3 + UnityEngine.Random.value * 2f;
                    // Int arguments give a whole-degree heading from 90 to 269, so the cosine is
                    // at most zero and zDist is never positive.
                    turn = UnityEngine.Random.Range(90, 270);
                    xDist = dist * Mathf.Sin(turn * Mathf.Deg2Rad);
                    zDist = dist * Mathf.Cos(turn * Mathf.Deg2Rad);
                    pDelta = 0;
                    state = LTPalomaStates.FlyAway;
                }
                break;
            case LTPalomaStates.FlyAway:
                pDelta += Time.deltaTime;
                if (pDelta > tDelta)
                {
                    // On this frame pDelta is reset to 0, so the formula below yields px = 0 and
                    // the position stays at origPos.
                    transform.position = origPos;
                    pDelta = 0f;
                    state = LTPalomaStates.Waiting;
                    Alert.isActive = false;
                }
                fraction = pDelta / tDelta;
                // px rises from 0 to 1 and back to 0, so the object returns to its start. Example:
                // dist 4 and turn 180 give xDist ≈ 0 and zDist = -4; at fraction 0.5 (px 1, py 0)
                // the offset is x -4, y +4, z +4.
                float py = dist * Mathf.Sin(2*Mathf.PI * fraction);
                float px = Mathf.Sin(Mathf.PI * fraction);
                transform.position = new Vector3(origPos.x-xDist*px-dist*px, origPos.y+dist*px, origPos.z-zDist*px+py);
                break;
        }            
    }
}
