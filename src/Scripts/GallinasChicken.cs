/*
 * Drives one chicken through idle dancing, being carried in an owner's right hand, and flying
 * after being dropped or thrown. DoSetOwner has to run before the chicken is carried, because
 * Update reads ownerHand and currentOwner whenever getCaught and updatePosition are set.
 * OnGettingCatch frees any egg slot the chicken held, switches to the carry animation and starts
 * its particles. OnLost starts either GetThrow or GetReleased, whose time-based arcs end by
 * clearing isFlying and getCaught. The trigger callbacks set crash while a non-player collider
 * overlaps, which stops horizontal motion in free flights while the vertical arc continues.
 */
using UnityEngine;
using System.Collections;

public class GallinasChicken : MonoBehaviour {

    public bool isFlying;
    public float throwTime = 1.6f;
    public float releaseTime = 0.6f;
    public float throwDistance = 2.5f;
    public GameObject target;
    public int mySlot;
    public bool isOnSlot;
    public bool getCaught;
    [HideInInspector]
    public bool updatePosition;
    public bool crash;

    /// <summary>
    /// Free flights clamp x and z to this ±9.5 range.
    /// </summary>
    float maxLimit = 9.5f;
    float minLimit = -9.5f;
    /// <summary>
    /// Ground height recorded at Start; Update puts the chicken back on it whenever it is idle and
    /// not on a slot.
    /// </summary>
    float initialY;

    ParticleEmitter myParticles;
    Animation animationController;

    public GameObject currentOwner;
    Transform ownerHand;

    void Start () {
        animationController = GetComponentInChildren(typeof(Animation)) as Animation;
        initialY = transform.position.y;
        myParticles = gameObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;

        // Looping clips keep cycling until another Play call replaces them.
        animationController["IdleDance"].wrapMode = WrapMode.Loop;
        animationController["IdleCarry"].wrapMode = WrapMode.Loop;
        animationController["Walk"].wrapMode = WrapMode.Loop;
        animationController["Fly"].wrapMode = WrapMode.Loop;

        StartCoroutine(DoStartLoop());
    }

    IEnumerator DoStartLoop()
    {
        // A random 0–0.6 s delay keeps chickens from dancing in lockstep.
        float randTime = Random.Range(0, 0.6f);
        yield return new WaitForSeconds(randTime);
        animationController.Play("IdleDance");
    }
	
	// Update is called once per frame
	void Update () {
        if(Time.timeScale == 0)
            return;

        // While carried, the chicken copies the hand position and the owner's rotation every
        // frame.
        if (getCaught && !isFlying && updatePosition)
        {
            transform.position = ownerHand.position;
            Vector3 ownerRot = currentOwner.transform.rotation.eulerAngles;
            transform.rotation = Quaternion.Euler(ownerRot);
        }

        if (!getCaught && !isOnSlot && !isFlying)
        {
            // Restores ground height after flights, whose arcs end at y = 0 rather than at
            // initialY.
            if (transform.position.y != initialY)
            {
                transform.position = new Vector3(transform.position.x, initialY, transform.position.z);
            }
        }
	}

    public void DoSetOwner(GameObject newOwner)
    {
        currentOwner = newOwner;
        // The owner or one of its children must have a GallinasPlayerShortCuts; otherwise the cast
        // yields null and reading rightHand fails.
        ownerHand = ((GallinasPlayerShortCuts)currentOwner.GetComponentInChildren(typeof(GallinasPlayerShortCuts))).rightHand;
    }

    public void OnGettingCatch(GameObject newOwner)
    {
        // A chicken taken off an egg gives its slot back before it is carried away.
        if (isOnSlot)
        {
            ((GallinasEgg)target.GetComponent(typeof(GallinasEgg))).DoReleaseSlot(mySlot);
            target = null;
            isOnSlot = false;
        }
        animationController.Play("IdleCarry");
        // Particles run while carried; every flight turns them off when it ends.
        myParticles.emit = true;
        ((GallinasPlayer)newOwner.GetComponent(typeof(GallinasPlayer))).ActionFinish();
    }

    public void OnLost(bool byThrow)
    {
        // Set before the coroutine starts, so Update stops following the hand on this same frame.
        isFlying = true;
        if (byThrow)
            StartCoroutine("GetThrow");
        else
            StartCoroutine("GetReleased");
    }

    IEnumerator GetReleased()
    {
        animationController.Play("Fly");
        // The direction is taken once, so the flight keeps going straight even if the owner turns.
        Vector3 movDir = currentOwner.transform.forward;
        Vector3 posFrame = transform.position;
        // Setup timer.
        float progress = 0;
        float createTime = Time.time;
        while (true)
        {
            yield return 0;

            // Progress is the fraction of releaseTime elapsed. For example, 0.3 s into a 0.6 s
            // drop gives 0.5: the chicken is 1.25 units along movDir (with throwDistance 2.5) and
            // at height sin(π/2) = 1, the top of the arc.
            progress = (Time.time - createTime) / releaseTime;
            if (progress >= 1)
                break;

            Vector3 newPos = transform.position;

            // While crash is set, x and z stay where they are and only the height changes.
            if (!crash)
                newPos = posFrame + movDir * progress * throwDistance;
            // Height is absolute and runs 0 → 1 → 0.
            newPos.y = Mathf.Sin(progress * Mathf.PI);

            newPos.x = newPos.x > maxLimit ? maxLimit : newPos.x < minLimit ? minLimit : newPos.x;
            newPos.z = newPos.z > maxLimit ? maxLimit : newPos.z < minLimit ? minLimit : newPos.z;

            transform.position = newPos;
        }

        animationController.Play("IdleDance");
        isFlying = false;
        getCaught = false;
        myParticles.emit = false;

    }

    IEnumerator GetThrow()
    {
        bool receiving = false;

        // A throw at an egg first tries to land on one of its slots; a null slot falls through to
        // the free throw below.
        if (target)
        {
            Transform nextSlot = ((GallinasEgg)(target.GetComponent(typeof(GallinasEgg)))).DoGetAFreeSlot(this);
            if (nextSlot)
            {
                isOnSlot = true;
                receiving = true;
                // The chicken faces the slot first, so dir1 points at it and dir2 is the matching
                // up axis.
                transform.LookAt(nextSlot.position);

                // signal the point when the catchup should be over.
                Vector3 startPos = transform.position;
                Vector3 dir1 = transform.forward;
                Vector3 dir2 = transform.up;

                float slotDistance = 2f;
                float flyTime = 0.6f;
                float flyHeight = 2f;
                // calculate the distance to target
                float distance = Vector3.Distance(transform.position, nextSlot.position);
                // calculate the number of seconds to travel
                float travelTime1 = flyTime * distance / slotDistance;
                // travelTime2 is used as the peak lift, not as a time. For a distance of 4, the
                // flight lasts 0.6*4/2 = 1.2 s and peaks 4 units above the straight line.
                float travelTime2 = flyHeight * distance / slotDistance;

                // Setup timer.
                float createTime = Time.time;
                // Here progress holds absolute time, not a fraction as in the other loops.
                float progress = createTime;
                animationController.Play("Fly");
                while (progress - createTime < travelTime1)
                {
                    // Linear travel toward the slot plus a sine lift along the chicken's up axis.
                    Vector3 pos1 = startPos + dir1.normalized * distance * ((progress - createTime) / travelTime1);
                    Vector3 pos2 = dir2.normalized * travelTime2 * Mathf.Sin(Mathf.PI * ((progress - createTime) / travelTime1));
                    Vector3 finalPos = pos1 + pos2;
                    transform.position = finalPos;

                    yield return new WaitForEndOfFrame();
                    progress = Time.time;
                }

                // The loop stops before the fraction reaches 1, so the chicken is snapped exactly
                // onto the slot.
                transform.position = nextSlot.position;
                transform.rotation = nextSlot.rotation;
                animationController.Play("IdleDance");
            }
        }
        
        // A free throw, identical to GetReleased except that it lasts throwTime (1.6 s by
        // default).
        if (!receiving)
        {
            animationController.Play("Fly");

            Vector3 movDir = currentOwner.transform.forward;
            Vector3 posFrame = transform.position;

            // Setup timer.
            float progress = 0;
            float createTime = Time.time;
            while (true)
            {
                yield return 0;

                progress = (Time.time - createTime) / throwTime;
                if (progress >= 1)
                    break;

                Vector3 newPos = transform.position;
                
                if(!crash)
                    newPos = posFrame + movDir * progress * throwDistance;
                newPos.y = Mathf.Sin(progress * Mathf.PI);

                newPos.x = newPos.x > maxLimit ? maxLimit : newPos.x < minLimit ? minLimit : newPos.x;
                newPos.z = newPos.z > maxLimit ? maxLimit : newPos.z < minLimit ? minLimit : newPos.z;

                transform.position = newPos;
            }
            animationController.Play("IdleDance");
        }
        
        // Shared ending for both the slot landing and the free throw.
        isFlying = false;
        getCaught = false;
        myParticles.emit = false;
    }

    void OnTriggerStay(Collider other)
    {
        // Colliders whose name contains "Player" are ignored; any other overlap holds crash on.
        if (other.gameObject.name.Contains("Player"))
            return;
        
        crash = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Contains("Player"))
            return;
        
        crash = false;
    }
}
