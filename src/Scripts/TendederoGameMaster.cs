/*
 * The character walks back and forth along the iTween path pathTarget with its animation looping,
 * and starts the camera's introduction. Once it passes x 3 during the introduction, it tells the
 * camera to begin positioning. At each end of the path it turns 180 degrees, flips the sign of
 * speed and waits a random 4 to 15 seconds. Nothing moves while the manager is paused.
 */
using UnityEngine;

public class TendederoGameMaster: MonoBehaviour 
{
	enum Side
	{
		Right = 100,
		Left
	}

	Animation myAnimation;
	TendederoCameraController myCamera;
	public Transform[] pathTarget; 
	TendederoManager manager;
    TendederoAudioContainer audioContainer;
	Side side;
	float distance;
	public float speed = 0.01f;
	float timeSleep;
	float timeDelay;
    
	void Start () 
	{
        audioContainer = FindObjectOfType(typeof(TendederoAudioContainer)) as TendederoAudioContainer;
		myCamera = FindObjectOfType(typeof(TendederoCameraController)) as TendederoCameraController;
		manager = FindObjectOfType(typeof(TendederoManager)) as TendederoManager;
		myAnimation = GetComponent(typeof(Animation)) as Animation;
		myAnimation.wrapMode = WrapMode.Loop;
		myAnimation.Play();
        audioContainer.PlayDonaFlorindaSound(Camera.main.transform);
		side = Side.Right;
		myCamera.Starting(transform);
	}

	void Update () 
	{
        if(manager.state != TendederoManager.State.Pause)
		{
			if(transform.position.x > 3f && myCamera.state == TendederoCameraController.State.Introduction)
			{
				myCamera.Positioning();
			}

            // timeSleep and timeDelay start at 0, so walking begins at once. After each turn, the
            // path position stays frozen until the random wait has passed.
            if (Time.time - timeSleep > timeDelay)
            {
                switch (side)
                {
                    case Side.Right:
                    {
                        // Going right, speed is positive. With speed 0.01 it takes 100 steps to go
                        // from 0 to 1, where distance is clamped and the walk turns.
                        if(distance + speed < 1)
				        {
                            distance = distance + speed;
				        }
                        else if (distance + speed >= 1)
				        {
				            distance = 1;
					        side = Side.Left;
					        SetPath();
				        }
                        break;
                    }

                    case Side.Left:
                    {
                        // After SetPath, speed is negative, so distance + speed falls toward 0,
                        // where it is clamped and the walk turns again.
                        if(distance + speed > 0)
                        {
                            distance = distance + speed;
                        }
                        else if (distance + speed <= 0)
                        {
                            distance = 0;
                            side = Side.Right;
                            SetPath();
                        }
                        
                        break;
                    }
                }
            }
			// Runs even while waiting, so the character stays pinned at the clamped end of the
			// path.
			iTween.PutOnPath(gameObject, pathTarget, distance);
    	}
	}
    
    void SetNextRandomTimeOfWait()
    {
        timeSleep = Time.time;
        timeDelay = Random.Range(4f, 15f);
    }
     
    void SetPath()
    {
        transform.Rotate(Vector3.up * 180);

        SetNextRandomTimeOfWait();

        speed = speed * -1;
    }
}
