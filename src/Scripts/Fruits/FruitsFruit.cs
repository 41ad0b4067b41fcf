using UnityEngine;
using System.Collections;
[AddComponentMenu ("Scripts/Fruits/FruitsFruit")]
public class FruitsFruit : MonoBehaviour
{
	public bool	special;			// special means he is golden
	public int	colorOfFruit;
	[HideInInspector]
	public FruitsManager	manager;
	[HideInInspector]
	public KindOfFruit	kindOfFruit;
	[HideInInspector]
	public int		position;
	[HideInInspector]
	public bool		isPlaying;		// set this true when it's being played
	[HideInInspector]
	public float	timeSleep;		// this time stores the moment the fruit appear

	/// <summary>
	/// A fruit left in play longer than this many seconds is sent back to its start position by
	/// Update.
	/// </summary>
	private float	timeDelay = 10;	// time count after we will reset the fruit
	private int		points;
	private	FruitsAudioContainer	audioContainer;
	private	Vector3	initialPosition;
	
	//drag settings
	private	float	fruitLightDragValue;
	private	float	fruitHeavyDragValue;
	//scale settings
	private	Vector3	fruitHeavyScale;
	private	Vector3	fruitLightScale;
	private	Vector3	goldenFruitScale;
	
	public	enum KindOfFruit
	{
		Heavy = 100,
		Light
	}
	
	/// <summary>
	/// Every fruit gets an even chance of being Heavy or Light. The base points are heavy 1 and
	/// light 2 with the manager defaults, and a golden fruit doubles them, so a golden light fruit
	/// is worth 4.
	/// </summary>
	void	Start ()
	{
		// This function build the behaviors of our fruit
		
		// save the initial position
		initialPosition = this.transform.position;
		// keep the scale the scene gives the fruit
		fruitHeavyScale = fruitLightScale = goldenFruitScale = this.transform.localScale;

		// assigning a reference to the component manager
		manager = FindObjectOfType(typeof(FruitsManager)) as FruitsManager;
		// assigning a reference to the component audio container
		audioContainer = FindObjectOfType(typeof(FruitsAudioContainer)) as FruitsAudioContainer;
		
		// fruits types can be: heavy and light
		if (Random.Range(0,100) % 2 == 0)
		{
			// we will have a drag, scale and points per type
			this.transform.localScale = fruitHeavyScale;
			// Update replaces this drag with the manager's value on every frame while the fruit is
			// playing.
			rigidbody.drag = fruitHeavyDragValue;
			
			points = manager.fruitHeavyValue;
			kindOfFruit = KindOfFruit.Heavy;
		}
		else
		{
			this.transform.localScale = fruitLightScale;
			rigidbody.drag = fruitLightDragValue;
			
			points = manager.fruitLightValue;
			kindOfFruit = KindOfFruit.Light;
		}
		
		// if the fruit is special we are going to make him bigger
		// and show that he is valuable
		if (special)
		{
			this.transform.localScale = goldenFruitScale;
			
			// twice as much
			points *= 2;
		}
	} // FruitsFruit.Start ()
	
	void	Update ()
	{
		// This function update the time control between the fruit and the basket
		
		// if the fruit is playing start counting down for deactive him
		if (isPlaying)
		{
			// if the fruit is excede the time of delay first reset the fruit position
			// than deactivate him
			
			switch (kindOfFruit)
			{
				case KindOfFruit.Heavy:
					rigidbody.drag = manager.fruitHeavyDragValue;
					break;
				case KindOfFruit.Light:
					rigidbody.drag = manager.fruitLightDragValue;
					break;
			}
		
			// For example, a fruit dropped at time 20 is reset after time 30 if nobody has caught
			// it and it has not hit a Bound.
			if (Time.time - timeSleep > timeDelay)
				ResetFruit();
		}
	} // FruitsFruit.Update ()
	
	/// <summary>
	/// Each reset lowers the manager's count by one. Its spawn point is freed separately, by
	/// UnlockPosition.
	/// </summary>
	public void	ResetFruit ()
	{
		// This function moves the fruit back to the stack
		
		// reset the fruit behaviors
		isPlaying = false;
		rigidbody.useGravity = false;
			
		manager.ReduceNumberOfFruits();
		this.transform.position = initialPosition;
		this.transform.rotation = Quaternion.identity;
	} // FruitsFruit.ResetFruit ()
	
	void	ResetFruitForCollision ()
	{
		// This function moves the fruit back to the stack
		
		if (manager.state == FruitsManager.State.Running)
		{
			audioContainer.PlayFruitInFloor(this.transform);
		}
	
		// reset the fruit behaviors
		isPlaying = false;
		rigidbody.useGravity = false;
			
		manager.ReduceNumberOfFruits();
		this.transform.position = initialPosition;
		this.transform.rotation = Quaternion.identity;
	} // FruitsFruit.ResetFruitForCollision ()
	
	void	OnCollisionEnter ( Collision	collisionInfo )
	{
		// This function control the collision between the floor and the fruit
		
		// if the fruit tougt the floor than reset the fruit
		if (collisionInfo.transform.CompareTag("Bound"))
			ResetFruitForCollision();
	} // FruitsFruit.OnCollisionEnter ()
	
	/// <summary>
	/// A matching colour adds the manager's bonus on top. With the defaults, a golden light fruit
	/// of the player's colour gives 4 + 1 = 5.
	/// </summary>
	public	int	GetPoints ( int colorOfPlayer, bool isHuman )
	{
		// This function return the points of the fruit
		
		if (manager.state == FruitsManager.State.Running)
		{
			audioContainer.PlayFruitOnBasket(this.transform, colorOfPlayer, special, isHuman);
		}
	
		// if the fruit color was the color of the player, the player take back the double
		if (colorOfFruit == colorOfPlayer )
		{
			if (kindOfFruit == KindOfFruit.Heavy)
				return points + manager.fruitHeavyBonusValue;
			else
				return points + manager.fruitLightBonusValue;
		}
		
		// the score was normal (points per fruit)
		return points;
	}
	
	public	void	UnlockPosition ()
	{
		// method to start the coroutine that unlock the position
		
		StartCoroutine(UnlockPositionCoroutine());
	}
	
	/// <summary>
	/// The spawn point stays locked for half a second after the drop, so the next fruit does not
	/// appear in the same place.
	/// </summary>
	IEnumerator	UnlockPositionCoroutine ()
	{
		yield return new WaitForSeconds(0.5f);
		manager.pointsFree[position] = true;
	}
} // class FruitsFruit
