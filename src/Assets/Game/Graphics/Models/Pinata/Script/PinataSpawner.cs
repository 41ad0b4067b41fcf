using UnityEngine;

public class PinataSpawner : MonoBehaviour
{
	public int maxPinatas = 5;
	public float spawnCooldown = 1f;
	public Transform playerHolder;
	public Transform pinataHolder;
	public Transform[] pinataTypes;
	/// <summary>
	/// Percent shares matched against an integer 0 to 99. For example {70, 30} gives type 0 for 0
	/// to 69 and type 1 for 70 to 99. If the sum is below 100, the rest spawns nothing.
	/// </summary>
	public int[] pinataRatios;	// Total 100
	public PinataGameState gamestate;
	
	// PRIVADAS
	bool isActive = false;
	float lastSpawn;
	float positionSpacing = 1.2f;
	
	void Update ()
	{
		// Solo si hay un juego activo
		if(!isActive)
			return;
		
		// Si no es momento de una nueva pinata, salir.
		if(Time.time < (lastSpawn + spawnCooldown))
			return;
		
		// Si ya se alcanzo el maximo de pinatas, no spawnear nada
		if(pinataHolder.childCount >= maxPinatas)
			return;
		
		// Ok, kill dudes...
		SpawnPinata();
	}
	
	Vector3 GetNewPosition()
	{
		// Tomamos x y z aleatorias dentro del area de juego del gamestate
		Vector3 boundsPosition = new Vector3();
		
		// limitamos la cantidad de chequeos a 30
		for(short tries = 0; tries < 30; tries++)
		{
			boundsPosition = new Vector3(Random.Range(gamestate.playArea[0], gamestate.playArea[1]), 0, Random.Range(gamestate.playArea[2], gamestate.playArea[3]));
		
			// Lo comparamos con la posicion de cada pinata que exista en el escenario. Si
			// hay una distancia cercana, no asignamos su valor. Sino, el valor es el indicado
			bool positionFound = true;
			for(short i=0; i<pinataHolder.GetChildCount(); i++)
			{
				// A point is rejected if it lies within positionSpacing, 1.2, of any pinata or
				// player.
				if(Vector3.Distance(boundsPosition, pinataHolder.GetChild(i).position) < positionSpacing)
					positionFound = false;
			}
			
			// Por si estamos justo debajo de un personaje
			for(short i=0; i<playerHolder.GetChildCount(); i++)
			{
				if(Vector3.Distance(boundsPosition, playerHolder.GetChild(i).position) < positionSpacing)
					positionFound = false;
			}
			
			if(positionFound)
				return boundsPosition;
		}
		
		// Si exploto el circuito de X reintentos, retornamos el origen, que no es un sitio useable desde ya
		return Vector3.zero;
	}
	
	void SpawnPinata()
	{
		// Obtenemos tipo de bicho a spawnear
		int typeNumber = Random.Range(0, 100);
		
		// Instanciamos la pinata de acuerdo a la lista de reparticion en pinataRatios
		int lowerPercentage = 0;
		int higherPercentage = 0;
		for(short i=0; i<pinataRatios.Length; i++)
		{
			lowerPercentage = higherPercentage;
			higherPercentage += pinataRatios[i];
			
			if(typeNumber >= lowerPercentage && typeNumber < higherPercentage)
			{
				Transform pinata = Instantiate(pinataTypes[i]) as Transform;
				pinata.parent = pinataHolder;
				pinata.position = GetNewPosition();
			}
		}
		
		// Last spawn...
		lastSpawn = Time.time;
	}
	
	public void Activate()
	{
		isActive = true;
		// Resetting here makes the first spawn come one cooldown after activation.
		lastSpawn = Time.time;
	}
	
	public void Deactivate()
	{
		isActive = false;
	}
}	// PinataSpawner
