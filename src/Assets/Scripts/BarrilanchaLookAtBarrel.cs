/*
 * Turns this camera toward the current barrel target and sets the parent BarrilanchaCameraMove's
 * speed from the distance to that barrel. The vertical part of the look direction is replaced by
 * oldangle, which eases toward angle each frame.
 */
using System;
using UnityEngine;

public class BarrilanchaLookAtBarrel : MonoBehaviour
{
    public Transform[] targets;
    private Transform currentTarget;
    private BarrilanchaCameraMove objBarrilanchaCameraMove;
    public float speedRotate = 7f;
    private float disanceToBarrel;
    private float newSpeed;
    public float oldangle= -80.0f;
    public int angle = -80;
    void Start()
    {
        // targets needs at least five entries; index 4 is the starting focus, and FocusOnBarrel
        // switches it.
        currentTarget = targets[4];
        objBarrilanchaCameraMove = (BarrilanchaCameraMove)gameObject.transform.parent.GetComponent(typeof(BarrilanchaCameraMove));

    }
    void Update()
    {
        disanceToBarrel = Vector3.Distance(currentTarget.position, transform.position);
        // A distance over 30 gives 14, between 22 and 28 gives 10, and under 22 gives 0; from 28
        // to 30, or at exactly 22, newSpeed keeps its last value.
        if (disanceToBarrel > 30)
        {
            newSpeed = 14;
        }
        if (disanceToBarrel > 22 && disanceToBarrel < 28)
        {
            newSpeed = 10;
        }
        if (disanceToBarrel < 22)
        {
            newSpeed = 0;
        }
        if (objBarrilanchaCameraMove.currentPointPath == 0)
        {
            newSpeed = 1.2f;
            currentTarget = targets[4];
        }
        // Lerp eases speedCamera toward newSpeed rather than setting it, so speed changes take
        // several frames.
        objBarrilanchaCameraMove.speedCamera = Mathf.Lerp(objBarrilanchaCameraMove.speedCamera, newSpeed, Time.deltaTime*2);
        
        var lookDirection = currentTarget.position - transform.position;
        oldangle = Mathf.Lerp(oldangle, angle, Time.deltaTime);
        lookDirection.y = oldangle;
        lookDirection.Normalize();

        transform.forward = Vector3.RotateTowards(transform.forward, lookDirection, speedRotate * Mathf.Deg2Rad * Time.deltaTime, 0.0f);
    }
    public void FocusOnBarrel(int focusBarrel)
    {
        currentTarget = targets [focusBarrel ];
    }
}
