/*
 * Spawns clothes and baskets on the clothesline at a fixed interval, with speed, points and spawn
 * odds set once in Start from the chosen level. Each spawn rolls a percentage against
 * nothingPorcent and clothesPorcent, and a basket result gets a second roll for the golden
 * variant. The three Set methods shift the odds at runtime while keeping their total unchanged.
 */
using UnityEngine;

/// <summary>
/// Gestor de los recipientes, genera una basket o una prenda.
/// </summary>
public class TendederoTendedero : MonoBehaviour
{
	public TendederoTendedero.Level level;
	
	//Init pref baskets
	public TendederoBasket basketPrefab;
	public TendederoBasket goldenBasketPrefab;
	public TendederoClothes clothesPrefab;

	private float timeSleep;
	private float range;
	//Pointers
	private TendederoBasket basketInstantiated;
	private TendederoClothes clothesInstantiated;
	//Levels
	public float speedLevel1 = 0.5f;
	public float speedLevel2 = -1.0f;
	public float speedLevel3 = 0.5f;
	public int pointsLevel1 = 1;
	public int pointsLevel2 = 2;
	public int pointsLevel3 = 3;
	/// <summary>
	/// Default odds per level; each level's three values add up to 100.
	/// </summary>
	private float basketPorcentLevel1 = 55;
	private float basketPorcentLevel2 = 45;
	private float basketPorcentLevel3 = 35;
	private float clothesPorcentLevel1 = 35;
	private float clothesPorcentLevel2 = 45;
	private float clothesPorcentLevel3 = 55;
	private float nothingPorcentLevel1 = 10;
	private float nothingPorcentLevel2 = 10;
	private float nothingPorcentLevel3 = 10;
	[HideInInspector]
	public float basketPorcent;
	[HideInInspector]
	public float clothesPorcent;
	[HideInInspector]
	public float nothingPorcent;
	[HideInInspector]
	public float speedOfLevel;
	private int pointsOfLevel;
	[HideInInspector]
	public float timeDelay = 3.5f;
	
	public enum Level
	{
		FirstLevel    = 100,
		SecondLevel   = 101,
		ThirdLevel    = 102
	}
	
	private void Start()
	{
		switch(level)
		{
		case Level.FirstLevel:
			speedOfLevel = speedLevel1;
			pointsOfLevel = pointsLevel1;
			basketPorcent = basketPorcentLevel1;
			clothesPorcent = clothesPorcentLevel1;
			nothingPorcent = nothingPorcentLevel1;
			break;
			
		case Level.SecondLevel:
			speedOfLevel = speedLevel2;
			pointsOfLevel = pointsLevel2;
			basketPorcent = basketPorcentLevel2;
			clothesPorcent = clothesPorcentLevel2;
			nothingPorcent = nothingPorcentLevel2;
			break;
			
		case Level.ThirdLevel:
			speedOfLevel = speedLevel3;
			pointsOfLevel = pointsLevel3;
			basketPorcent = basketPorcentLevel3;
			clothesPorcent = clothesPorcentLevel3;
			nothingPorcent = nothingPorcentLevel3;
			break;
		}
	}

	private void Update()
	{
		// timeSleep starts at 0, so the first spawn happens once Time.time passes timeDelay.
		if(Time.time - timeSleep > this.timeDelay)
		{
			
			float porcent = UnityEngine.Random.Range(0f,100f);
			
			// Roll bands for level 1 (nothing 10, clothes 35): up to 10 spawns nothing, 10 to 45
			// spawns clothes, above 45 spawns a basket.
			if(porcent > nothingPorcent && porcent < (nothingPorcent + clothesPorcent))
			{
				//Instantiate clothes
				this.clothesInstantiated = Instantiate(this.clothesPrefab,transform.position, Quaternion.identity) as TendederoClothes;
				this.clothesInstantiated.speed = speedOfLevel;
				this.clothesInstantiated.points = pointsOfLevel;
			}
			else if(porcent > (nothingPorcent + clothesPorcent))
			{		
				porcent = UnityEngine.Random.Range(0f,100f);
				// The golden threshold is 1.5 times nothing plus clothes: 67.5 at level 1, so
				// about a third of baskets are golden, and 97.5 at level 3.
				if(porcent > (nothingPorcent + clothesPorcent + (nothingPorcent + clothesPorcent)/2))
				{
					this.basketInstantiated = Instantiate(this.goldenBasketPrefab, transform.position, Quaternion.identity) as TendederoBasket;
					this.basketInstantiated.goldenBasket = true;
					this.basketInstantiated.currentLevel = this.level;
					this.basketInstantiated.speed = speedOfLevel;
					this.basketInstantiated.points = pointsOfLevel;
				}
				else
				{
					//Instantiate basket
					this.basketInstantiated = Instantiate(this.basketPrefab,transform.position, Quaternion.identity) as TendederoBasket;
					this.basketInstantiated.currentLevel = this.level;
					this.basketInstantiated.speed = speedOfLevel;
					this.basketInstantiated.points = pointsOfLevel;
				}
				
			}
			// The interval restarts after every roll, including one that spawned nothing.
			timeSleep = Time.time;
			
		}

	}
	
	/// <summary>
	/// Adds value to the basket share and takes half of it from each of the other two, leaving the
	/// total unchanged; the whole change is dropped if any share would leave the open range 0 to
	/// 100. Example at level 1: value 10 gives 65, 30 and 5, and a second value 10 would bring
	/// nothing to 0 and is ignored.
	/// </summary>
	public void SetBasketPorcent(float value)
	{
		float basketValue = basketPorcent + value;
		float clothesValue = clothesPorcent - value/2;
		float nothingValue = nothingPorcent - value/2;
		
		if(basketValue > 0 && basketValue < 100 && clothesValue > 0 && clothesValue < 100 && nothingValue > 0 && nothingValue < 100)
		{
			basketPorcent += value;
			clothesPorcent -= value/2;
			nothingPorcent -= value/2;
		}
	}
	
	/// <summary>
	/// Same rule, with clothes taking value and the other two each giving half.
	/// </summary>
	public void SetClothesPorcent(float value)
	{
		float clothesValue = clothesPorcent + value;
		float basketValue = basketPorcent - value/2;
		float nothingValue = nothingPorcent - value/2;
		
		if(basketValue > 0 && basketValue < 100 && clothesValue > 0 && clothesValue < 100 && nothingValue > 0 && nothingValue < 100)
		{
			clothesPorcent += value;
			basketPorcent -= value/2;
			nothingPorcent -= value/2;
		}
	}
	
	/// <summary>
	/// Same rule, with nothing taking value.
	/// </summary>
	public void SetNothingPorcent(float value)
	{
		float nothingValue = nothingPorcent + value;
		float clothesValue = clothesPorcent - value/2;
		float basketValue = basketPorcent - value/2;
		
		if(nothingValue > 0 && nothingValue < 100 && clothesValue > 0 && clothesValue < 100 && basketValue > 0 && basketValue < 100)
		{
			nothingPorcent += value;
			clothesPorcent -= value/2;
			basketPorcent -= value/2;
		}
	}
}
