/*
 * Moves the camera's controller toward the current path point at speedCamera units a second, then
 * on to the next point.
 */
using UnityEngine;

// La otra mitad de BarrilanchaCameraMove: la camara sigue los puntos "PathCam/Point1..46".
public partial class BarrilanchaCameraMove
{
    void PathMove()
    {
        if (currentPointPath >= pointsPathCamera.Length)
        {
            return;
        }
        moveDirection = pointsPathCamera[currentPointPath].transform.position - transform.position;
        var step = speedCamera * Time.deltaTime;
        // A last step shorter than speed times frame time lands exactly on the point instead of
        // passing it.
        if (moveDirection.magnitude <= step)
        {
            controller.Move(moveDirection);
            currentPointPath++;
        }
        else
        {
            controller.Move(moveDirection.normalized * step);
        }
    }
}
