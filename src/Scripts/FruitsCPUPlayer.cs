/*
 * Steers a computer-controlled fruit basket. While the manager runs, it picks a random direction
 * and speed after a random wait and keeps moving. Whenever the basket leaves the x range from -1.5
 * to 6.2, it is pushed back inward.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Fruits/FruitsCPUPlayer")]
[RequireComponent(typeof(FruitsPlayer))]
public class FruitsCPUPlayer : MonoBehaviour
{
	private FruitsManager manager;
	private FruitsPlayer player;
	
    private float velocity = 1f;
    private float minVelocity = 0.7f;
    private float maxVelocity = 2.3f;

    private float edgeRight;
    private float edgeLeft;

    private int directionRight;
    private int directionLeft;
    private int direction;

    private float initialTime;
    private float timeRemaining;
    private float minTimeToSleep;
    private float middleTimeToSleep = 2f;
    private float maxTimeToSleep = 4f;

    void Start ()
    {
        player = GetComponent(typeof(FruitsPlayer)) as FruitsPlayer;

        directionRight = player.directionRight;
        directionLeft = player.directionLeft;

        edgeRight = 6.2f;
        edgeLeft = -1.5f;
		
		manager = player.manager;

        initialTime = Time.time;
        // The first decision comes after a wait between minTimeToSleep and 2 seconds; later waits
        // run from 2 to 4 seconds.
        timeRemaining = Random.Range(minTimeToSleep, middleTimeToSleep);
    }

	void Update ()
	{
		if (manager.state == FruitsManager.State.Running) {
	        if ((Time.time - initialTime) > timeRemaining) {
	            initialTime = Time.time;
	            // The integer Range excludes its maximum, so adding 1 lets directionRight be
	            // picked too.
	            direction = Random.Range(directionLeft, directionRight+1);
	            velocity = Random.Range(minVelocity, maxVelocity);
	            timeRemaining = Random.Range(middleTimeToSleep, maxTimeToSleep);
	        }
	
	        if (transform.position.x < edgeRight && transform.position.x > edgeLeft) {
	            player.MoveTo(direction, velocity);
	        }
	        else {
	            // Outside the range, an x at or below -1.5 turns the basket right and an x at or
	            // above 6.2 turns it left. The stored direction also changes, so it carries over
	            // until the next random pick.
	            if (transform.position.x < edgeRight) {
	                direction = directionRight;
	                player.MoveTo(directionRight, velocity);
	            } else {
	                direction = directionLeft;
	                player.MoveTo(directionLeft, velocity);
	            }
	        }
        }
	}
}
