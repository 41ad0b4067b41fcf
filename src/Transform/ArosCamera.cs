/*
 * Moves the camera through a small state machine run each frame. In Lerpzing it interpolates from
 * origin to destiny over transitionTime seconds, optionally facing target, and then stops. Awake
 * sets origin and destiny to the start position. ShakeCamera resets delta and sways the camera
 * sideways for one second before snapping it to destiny.
 */
using UnityEngine;

public class ArosCamera : MonoBehaviour
{
    private Vector3 origin;
    private Vector3 destiny;
    public Vector3 target;

    private float delta;
    private float transitionTime = 2;

    public bool lookingAt;

    public ArosCameraState state = ArosCameraState.Lerpzing;

    private void Awake()
    {
        origin = transform.position;
        destiny = transform.position;
    }

    private void Update()
    {
        // While paused, no state advances.
        if (Time.deltaTime <= 0) return;
        switch (state)
        {
            case ArosCameraState.Lerpzing:
                {
                    delta += Time.deltaTime;

                    if (delta > transitionTime)
                    {
                        transform.position = destiny;
                        state = ArosCameraState.Stop;
                    }
                    else
                    {
                        transform.position = Vector3.Lerp(origin, destiny, delta / transitionTime);
                        if (lookingAt) transform.LookAt(target);
                    }
                }
                break;
            case ArosCameraState.Stop:
                break;
            case ArosCameraState.Shaking:
                {
                    delta += Time.deltaTime;

                    if (delta < 1)
                    {
                        // sin(15*pi*delta) gives 7.5 cycles in the second. Each frame translates
                        // up to 1/90 along local x, so drift builds with the frame rate until the
                        // snap to destiny clears it.
                        float currentValue = Mathf.Sin(Mathf.PI * delta * 15);
                        transform.Translate(currentValue / 90, 0, 0);
                    }
                    else
                    {
                        transform.position = destiny;
                        state = ArosCameraState.Stop;
                    }
                }
                break;
        }
    }

    public void ShakeCamera()
    {
        delta = 0;
        state = ArosCameraState.Shaking;
    }
}
