/*
 * Moves a character between two waypoints and pauses it to play scripted animations and voice
 * lines. StartAction and ActionFinish switch isActive and the MoveController's enable flag
 * together. While isActive is true, Update does nothing and the controller stays disabled. Start
 * runs an intro coroutine that cross-fades Idle2 three times with a voice line and then hands back
 * control. RicoElTesoro and Angry are called from outside: Angry is ignored while an action runs,
 * but RicoElTesoro is not.
 */
using UnityEngine;
using System.Collections;

public class CazaTesorosGameMaster : MonoBehaviour {

    public bool isActive;
    private MoveController controller;
    private Animation animationControl;
    private Vector3 movementDirection = Vector3.zero;
    public Transform[] points = new Transform[2];
    private int currentPoint;    
    public CazaTesorosSound cazaTesorosSound;

    void Start() {
        // The integer overload of Random.Range excludes its maximum, so currentPoint is 0 or 1,
        // which matches the two-element points array.
        currentPoint = Random.Range(0, 2);
        controller = GetComponent(typeof(MoveController)) as MoveController;
        animationControl = GetComponentInChildren(typeof(Animation)) as Animation;
        // With WrapMode.Once, isPlaying turns false when the clip ends, and the coroutine wait
        // loops rely on that to finish.
        animationControl["IdleRisa"].wrapMode = WrapMode.Once;
        animationControl["Idle1"].wrapMode = WrapMode.Once;
        animationControl["Run"].wrapMode = WrapMode.Once;
        cazaTesorosSound = FindObjectOfType(typeof(CazaTesorosSound)) as CazaTesorosSound;
        StartAction();
        StartCoroutine(NecesitoElTesoro());
    }

    private void StartAction() {
        isActive = true;
        controller.enableMoveController = false;
    }

    private void ActionFinish() {
        isActive = false;
        controller.enableMoveController = true;
    }

    void Update() {
        if (isActive) return;
        movementDirection = points[currentPoint].transform.position - transform.position;
        // Within 0.3 units the waypoint counts as reached and a new random one is picked. Picking
        // the same point again just repeats the pick next frame.
        if (Vector3.Distance(transform.position, points[currentPoint].transform.position) > 0.3f) {
            controller.currentMovementType = MovementType.Running;
            controller.targetDirection = movementDirection;
        } else {
            currentPoint = Random.Range(0, 2);
        }
    }

    IEnumerator NecesitoElTesoro() {
        animationControl.CrossFade("Idle2");
        // WaitForSeconds(0) resumes on the next frame, so this polls once per frame until no
        // animation plays.
        while (animationControl.isPlaying) {
            yield return new WaitForSeconds(0);
        }
        cazaTesorosSound.audioManager.Play(cazaTesorosSound.rufino_Necesito, Camera.main.transform);
        animationControl.CrossFade("Idle2");
        while (animationControl.isPlaying) {
            yield return new WaitForSeconds(0);
        }
        animationControl.CrossFade("Idle2");
        while (animationControl.isPlaying) {
            yield return new WaitForSeconds(0);
        } 
        ActionFinish();
    }

    public void RicoElTesoro() {
        // There is no isActive check here, so this coroutine can run alongside the intro or
        // DoAngry, and each one calls ActionFinish on its own.
        StartAction();
        StartCoroutine(DoSayRicoElTesoro());
    }

    IEnumerator DoSayRicoElTesoro() {
        cazaTesorosSound.audioManager.Play(cazaTesorosSound.rufino_Rico, Camera.main.transform);
        animationControl.CrossFade("IdleRisa");
        while (animationControl.isPlaying) {
            yield return new WaitForSeconds(0);
        }
        ActionFinish();
        StopCoroutine("DoSayRicoElTesoro");
        yield return 0;
    }

    public void Angry() {
        if(isActive) return;
        StartAction();
        StartCoroutine(DoAngry());
    }

    IEnumerator DoAngry() {
        cazaTesorosSound.audioManager.PlayRandomBox( cazaTesorosSound.rufino_Angry, Camera.main.transform, 1.0f, 1.0f, false, false);
        animationControl.CrossFade("Idle1");
        while (animationControl.isPlaying) {
            yield return new WaitForSeconds(0);
        }
        // Adds a 0.3 second pause after the angry animation before movement resumes.
        yield return new WaitForSeconds(0.3f);
        ActionFinish();
        StopCoroutine("DoAngry");
        yield return 0;
    }
}
