/*
 * Makes a floor block wobble in place: after EnableAnimation's delay it nudges the block back and
 * forth along its local forward axis while the match is running, until DisableAnimation stops it
 * and marks it inactive, which the CPU players read when choosing targets.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Sumo/SumoBlock")]
public class SumoBlock : MonoBehaviour
{
    private bool effect = false;
    private float timeDelay;
    private int side = 1;
    private float timeRemaining = 0.05f;

    private SumoManager manager;
    [HideInInspector]
    public bool isActive = true;

    void Start()
    {
        timeDelay = Time.time;
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
    }

    void Update()
    {
        if (manager.state == SumoManager.State.Running)
        {
            if (effect)
            {
                // side starts at 1, so the first push is +0.04; the direction then flips every
                // 0.05 s, giving a jitter of about that period.
                if (side % 2 == 0)
                    transform.Translate(Vector3.forward * -0.04f);
                else
                    transform.Translate(Vector3.forward * 0.04f);

                if (Mathf.Abs(Time.time - timeDelay) > timeRemaining)
                {
                    side++;
                    timeDelay = Time.time;
                }
            }
        }
    }

    public void EnableAnimation(float time)
    {
        StartCoroutine(RunAnimationCoroutine(time));
    }

    public void DisableAnimation()
    {
        effect = false;
        isActive = false;
    }

    IEnumerator RunAnimationCoroutine(float time)
    {
        yield return new WaitForSeconds(time);

        effect = true;
    }
}
