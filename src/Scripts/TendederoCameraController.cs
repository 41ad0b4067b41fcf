/*
 * Camera that first looks at the walking character, then slides along an iTween path while its
 * look target slides along pathTarget, and finally starts the game. The character's script calls
 * Starting first and later Positioning. Positioning detaches the path start and target, so that
 * moving the camera no longer carries them along.
 */
using UnityEngine;

public class TendederoCameraController : MonoBehaviour 
{
	public enum State
	{
		Introduction = 101,
		Positioning,
		Running
	}

	[HideInInspector]
	public State state;

	public Transform pathCameraEnd;
    Transform donaFlorinda;
    Transform target;
    Transform[] pathCamera;
    public Transform[] pathTarget;
    Transform pathCameraStart;
	TendederoManager manager;
	
	float distance;
    	
	void Start () 
	{
		manager = FindObjectOfType(typeof(TendederoManager)) as TendederoManager;
		pathCameraStart = transform.FindChild("CameraPathStart");
        target = transform.FindChild("Target");
		pathCamera = new Transform[2];
		pathCamera[0] = pathCameraStart;
		pathCamera[1] = pathCameraEnd;
	}
	
	void Update () 
	{
		if(state == State.Introduction)
		{
			transform.LookAt(new Vector3(donaFlorinda.position.x, 2f, donaFlorinda.position.z));
		}

		if(state == State.Positioning)
		{
			// distance grows by 0.008 per frame, so it passes 1 after about 125 frames. It is then
			// clamped, and the switch to Running means StartGame runs only once.
			if(distance < 1)
			{
				distance = distance + 0.008f;
			}

			else if(distance > 1)
			{
				state = State.Running;
				distance = 1f;

				RunGame();
			}

			iTween.PutOnPath(gameObject, pathCamera, distance);
			iTween.PutOnPath(target.gameObject, pathTarget, distance);

			transform.LookAt(target);
		}
	}

    public void Starting(Transform gameMaster)
	{
		donaFlorinda = gameMaster;
		state = State.Introduction;
	}
	
	public void Positioning()
	{
		pathCameraStart.parent = null;
        target.parent = null;
        // The target's path begins where the target currently sits, so the look target does not
        // jump when the slide starts.
        pathTarget[0].position = target.position;
        
        state = State.Positioning;
	}
    
    void RunGame()
	{
		manager.StartGame();
	}
}
