/*
 * Waits introTime seconds from Start, then calls SumoManager.StartGame once; Shake and StopShake
 * jitter the camera around its position and then put it back.
 */
using UnityEngine;

//-- the camera over the ring: shows the ring for introTime, then starts the game; shakes while a ring falls
[AddComponentMenu("Scripts/Sumo/SumoCameraController")]
public class SumoCameraController : MonoBehaviour
{
    public float introTime = 2f;
    public float shakeAmount = 0.1f;
    private SumoManager manager;
    private bool introDone = false;
    private bool shaking = false;
    private Vector3 originalPosition;
    private float timeSleep;

    void Start()
    {
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
        timeSleep = Time.time;
    }

    void Update()
    {
        // introDone makes StartGame fire only once.
        if (!introDone && Time.time - timeSleep > introTime)
        {
            introDone = true;
            manager.StartGame();
        }
        if (shaking)
            transform.position = originalPosition + Random.insideUnitSphere * shakeAmount;
    }

    public void Shake()
    {
        // Only the first call saves the rest position, so a repeated Shake never saves a jittered
        // one.
        if (!shaking)
            originalPosition = transform.position;
        shaking = true;
    }

    public void StopShake()
    {
        if (shaking)
            transform.position = originalPosition;
        shaking = false;
    }
}
