/*
 * Drives a TendederoPlayer with no human input, walking it between the edge limits copied from
 * that player and trying to throw eggs at nearby targets. Update acts only while the manager is
 * Running. One timer decides when to attempt a throw, and a second decides when to pick a new
 * random direction and speed. DoThrowEgg picks the throw force from a nearby basket's level, or at
 * random when no basket is near. When the player reaches or passes an edge, GoBack pushes it
 * inside again and restarts the wander timer.
 */
using UnityEngine;

[RequireComponent(typeof(TendederoPlayer))]
public class TendederoCPUPlayer : MonoBehaviour 
{
	TendederoManager manager;
	TendederoPlayer player;
	float rightEdge = 3.7f;
	float leftEdge = -2f;
	int direction;
	int directionRight = 1;
	int directionLeft = -1;
	float velocity = 1f;
	float minVelocity = 1f;
	float maxVelocity = 2f;
	float initialTime;
	float timeRemaining;
	float minTimeToSleep = 0f;
	float middleTimeToSleep = 2f;
	float maxTimeToSleep = 4f;
    float timeSleep;
    float timeDelay;

    void Start () 
	{
		player = GetComponent(typeof(TendederoPlayer)) as TendederoPlayer;

		leftEdge = player.leftEdge;
		rightEdge = player.rightEdge;

		manager = player.manager;

		initialTime = Time.time;
		// Set once here, so throw attempts repeat at this fixed 0 to 2 second spacing for the
		// component's whole life.
		timeDelay = Random.Range(0, 2f);
		timeRemaining = Random.Range(minTimeToSleep, middleTimeToSleep);
	}
	
	void Update () 
	{
		if(manager.state == TendederoManager.State.Running)
		{
            if (Time.time - timeSleep > timeDelay)
            {
                DoThrowEgg();

                timeSleep = Time.time;
            }

			if(Time.time - initialTime > timeRemaining)
			{
				initialTime = Time.time;
				// The integer Random.Range excludes its upper bound, so directionRight + 1 = 2
				// gives -1, 0 or 1, and 0 leaves the CPU standing still for the interval.
				direction = Random.Range(directionLeft, directionRight + 1);
				velocity = Random.Range(minVelocity, maxVelocity);
				timeRemaining = Random.Range(middleTimeToSleep, maxTimeToSleep);
			}

			// Outside the edges the player is pushed back. For example, x <= leftEdge fails the
			// first test and passes the second, so GoBack(false) turns it to the right.
			if(transform.position.x < rightEdge && transform.position.x > leftEdge)
			{		
				player.MoveTo(direction, velocity);
			}
			else if (transform.position.x < rightEdge)
			{
				GoBack(false);
			}
			else
			{
				GoBack(true);
			}
		}
	}

	void DoThrowEgg ()
	{
		// Every Target within 1 unit on x can trigger its own throw, so several close targets mean
		// several eggs in one call. targetCPU and currLevel are not reset between targets, so a
		// later non-basket target reuses the force of a basket already seen.
		GameObject[] targets = GameObject.FindGameObjectsWithTag("Target");
		TendederoTendedero.Level currLevel = TendederoTendedero.Level.FirstLevel;
		TendederoPlayer.ThrowForce throwForce = TendederoPlayer.ThrowForce.Low;
		Transform targetCPU = null;
		bool flagThrow = false;

		for (int i = 0; i < targets.Length; i++)
		{
			if(Mathf.Abs(transform.position.x - targets[i].transform.position.x) < 1f)
			{
				if(targets[i].GetComponent(typeof(TendederoBasket)))
				{
					flagThrow = true;
					targetCPU = targets[i].transform;
				    currLevel = (targets[i].GetComponent(typeof(TendederoBasket)) as TendederoBasket).currentLevel;
				}
				else
                {
                    // Random.Range(1, 9) yields 1 to 8, and four of those (2, 4, 6, 8) are even,
                    // so a non-basket target is thrown at half the time.
                    if(Random.Range(1, 9) % 2 == 0)
                        flagThrow = true;
					else
                        flagThrow = false;
                }

				if(flagThrow)
				{
					if(targetCPU)
					{
					    switch (currLevel)
					    {
						    case TendederoTendedero.Level.FirstLevel:
						    {
						        throwForce = TendederoPlayer.ThrowForce.Low;
						        break;
						    }
						    case TendederoTendedero.Level.SecondLevel:
						    {
						        throwForce = TendederoPlayer.ThrowForce.Normal;
						        break;
						    }
						    case TendederoTendedero.Level.ThirdLevel:
						    {
						        throwForce = TendederoPlayer.ThrowForce.High;
						        break;
						    }
					    }
					}

					else
					{
						// 0, 1 and 2 map to Low, Normal and High, so with no basket each force is
						// equally likely.
						switch (Random.Range(0, 3))
						{
							case 0:
							{
								throwForce = TendederoPlayer.ThrowForce.Low;
								break;
							}
							case 1:
							{
								throwForce = TendederoPlayer.ThrowForce.Normal;
								break;
							}
							case 2:
							{
								throwForce = TendederoPlayer.ThrowForce.High;
								break;
							}
						}
					}
					
					player.ThrowEgg(throwForce); 
				}
			}
		}
	}

	/// <summary>
	/// Moves the player 20 times deltaTime units in the given direction within a single frame. It
	/// then starts a new wander interval of 0 to 4 seconds while keeping the direction it forced.
	/// </summary>
	public void GoBack(bool left)
	{
		if(left)
			direction = directionLeft;
		else
			direction = directionRight;

		//Loop necessary for the CPU to be out of the rightEdge boundary.
		for (int i = 0; i < 20; i++)
		{
			transform.Translate(Vector3.right * direction * Time.deltaTime);
		}

		initialTime = Time.time;

		timeRemaining = Random.Range(minTimeToSleep, maxTimeToSleep);
	}
}
