/*
 * Drives the intro zoom and a short sideways shake for the game camera. Start narrows the view to
 * 10 degrees; a second later a coroutine widens it to 50 while moving the looked-at target along
 * targetPath, then fixes both and calls manager.StartGame.
 */
using System.Collections;
using UnityEngine;

public class SaltaLaCuerdaCameraController : MonoBehaviour 
{
	public Transform target;
	public Transform[] targetPath;
	private bool effect;
	private int side = 1;
	private float timeDelay;
	private float timeRemaining = .05f;
	private float distance;
    private SaltaLaCuerdaManager manager;
    public float speedOfIntro = .3f;
    private float maxFieldOfView = 50;
    private float minFieldOfView = 10;
    private bool blockItween;

	private void Start()
	{
		manager = (SaltaLaCuerdaManager) FindObjectOfType(typeof(SaltaLaCuerdaManager));
        camera.fieldOfView = minFieldOfView;
        Invoke("StartMovement", 1f);
    }
	
	// Update is called once per frame
	void Update () 
	{
        if ((manager.state != SaltaLaCuerdaManager.State.Pause) && effect && (manager.state == SaltaLaCuerdaManager.State.Running))
		{
			// Odd side values move right and even ones left by 0.04 per frame, and side advances
			// every 0.05 seconds, so a 0.5 second Shake alternates about ten times.
			if(side % 2 == 0)
			{
				transform.Translate(Vector3.right * -0.04f);
			}
			else
			{
				transform.Translate(Vector3.right * 0.04f);
			}

            if (Mathf.Abs(Time.time - timeDelay) > timeRemaining)
			{
				side++;
				timeDelay = Time.time;
			}
		} 
	} 

    void StartMovement()
    {
        StartCoroutine(IntroMovement());
    }

    IEnumerator IntroMovement()
    {
        while(camera.fieldOfView < maxFieldOfView)
        {
            var difference = maxFieldOfView - minFieldOfView;
            // The path fraction grows as the view gains of its range: with the defaults each step
            // adds 0.3 degrees and 0.3/40 = 0.0075, so about 134 steps take both to their ends.
            var offset = speedOfIntro / difference;
            yield return new WaitForSeconds(.001f);
            camera.fieldOfView += speedOfIntro;
            distance += offset;
        }
        distance = 1f;
        blockItween = true;
        camera.fieldOfView = maxFieldOfView;
        manager.StartGame();
    }
    private void LateUpdate()
    {
        if (!blockItween)
        {
            transform.LookAt(target);
            iTween.PutOnPath(target.gameObject, targetPath, distance);
        }
    }

	public void Shake()
	{
		effect = true;
		timeDelay = Time.time;
        Invoke("StopShake", .5f);

    }

	public void StopShake()
	{
		effect = false;
	}
}
