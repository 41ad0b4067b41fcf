using UnityEngine;

[AddComponentMenu ("Scripts/Fruits/FruitsPlayer")]
public class FruitsPlayer : MonoBehaviour
{
	public int score;
	public int playerPosition;
	public int playerNumber;
	public float speed;
	public	Transform	playerPointPosition;
	
	//directions
	public enum Direction
	{
		/// <summary>
		/// MoveTo takes -1, 0 and +1 from the direction fields below, not these enum values.
		/// </summary>
		Right = 100,
		Nothing = 101,
		Left = 102
	}
	
	[HideInInspector]
	public float limitRight = 4.2f;
	[HideInInspector]
	public	float limitLeft = 0;

	// directions Movements
	[HideInInspector]
	public	int	directionNothing;
	[HideInInspector]
	public	int	directionRight = 1;
	[HideInInspector]
	public	int	directionLeft = -1;
	
	// control the manager
	[HideInInspector]
	public FruitsManager	manager;
	
	//control the animation
	public	Animation	myAnimation;
	/// <summary>
	/// These flags record which walk clip is playing, so MoveTo starts a clip only when the
	/// direction changes instead of restarting it every frame.
	/// </summary>
	private	bool		walkingLeft;
	private	bool		walkingRight;
	
	void	Start ()
	{
		// This function initialize the components of the script
		
		// assigning a reference to the component manager
		manager = FindObjectOfType(typeof(FruitsManager)) as FruitsManager;
		
		// assigning a reference to the component animation
		myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
	}
	
	void	Update ()
	{
		if (!myAnimation)
			myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;

		// Once the game finishes, any walk clip is stopped and the flags cleared, so the check
		// below keeps Idle looping from then on.
		if ( manager.state == FruitsManager.State.Finish )
		{
			if ( walkingLeft || walkingRight )
			{
				if ( walkingLeft )
					myAnimation.Stop("WalkingLeft");
				else if ( walkingRight )
					myAnimation.Stop("WalkingRight");
				walkingLeft = walkingRight = false;
			}
			
			myAnimation.Play("Idle");
			myAnimation["Idle"].wrapMode = WrapMode.Loop;
		}
		
		if ( !walkingLeft && !walkingRight )
		{
			myAnimation.Play("Idle");
			myAnimation["Idle"].wrapMode = WrapMode.Loop;
		}
	}

	public	void	MoveTo ( int direction, float velocity )
	{
		// This function move the player to the left, right or do nothing with the parameter passed
		// The left and right limits values are in the method
		
		if ( Time.timeScale != 0 )
		{
			// Only -1, 0 and +1 are handled; any other value changes no animation but still scales
			// the translation below.
			switch (direction)
			{
				case -1:
					if ( !walkingLeft )
					{
						myAnimation.Stop("Idle");
						walkingLeft = true;
						walkingRight = false;
						
						myAnimation.Play("WalkingLeft");
						myAnimation["WalkingLeft"].wrapMode = WrapMode.Loop;
					}
					break;
				
				// Stopping clears both flags, which lets Update fall back to the Idle loop.
				case 0:
					if ( walkingLeft )
					{
						myAnimation.Stop("WalkingLeft");
					}
					else if ( walkingRight )
					{
						myAnimation.Stop("WalkingRight");
					}
				
					walkingLeft = false;
					walkingRight = false;
					break;
					
				case +1:
					if ( !walkingRight )
					{
						myAnimation.Stop("Idle");
						walkingLeft = false;
						walkingRight = true;
						
						myAnimation.Play("WalkingRight");
						myAnimation["WalkingRight"].wrapMode = WrapMode.Loop;
					}
					break;
			}
		}
		
		// plays the movement towards the direction at a speed set by values attributted to the object
		transform.Translate( Vector3.right * direction * Time.deltaTime * (1 * velocity));
	}

	void	OnTriggerEnter ( Collider colliderInfo )
	{
		if (colliderInfo.GetComponent(typeof(FruitsFruit)))
		{
			FruitsFruit fruit = colliderInfo.GetComponent(typeof(FruitsFruit)) as FruitsFruit;
		
			// Points count only while Running, but the fruit is always reset, so the manager's
			// fruit count still drops after the game ends.
			if (manager.state == FruitsManager.State.Running)
				score += fruit.GetPoints(playerNumber, GetComponent(typeof(FruitsHumanPlayer)) ? true : false);
		
			fruit.ResetFruit();
		}
	} // FruitsPlayer.OnTriggerEnter ()
} // class FruitsPlayer
