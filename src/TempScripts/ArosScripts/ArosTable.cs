using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosTable")]
public class ArosTable : MonoBehaviour {
	
	public int[] Values;	//Contiene los distintos valores de las botellas
	/// <summary>
	/// The 16 bottles form a 4x4 grid, index = row*4 + column.
	/// </summary>
	private byte[] BottleValues = new byte[16];	//Indica la disposicion actual de las botellas segun su valor.
	public int LapseLimit;	//Tiempo limite de cada animacion de la mesa en segundos.
	public int LapsesForBomb = 3;
	public ArosGameMaster gameMaster;
	public TimerManager timer;
	
	private ArosBottle[] bottleTriggers = new ArosBottle[16];	//Arreglo con los scripts de las botellas
	
	public ArosGameState gameState;
	public AudioManager audioManager;
	
	public AudioClip audioClip;
	
	float lapse;
	
	void Update () {
		lapse += Time.deltaTime;	//Incrementa el tiempo
		
		//Si ya se cumplio el limite prepara el siguiente movimiento
		if(lapse >= LapseLimit) {
				// Once LapsesForBomb reaches zero it stays there, so every later lapse plants a
				// bomb.
				LapsesForBomb--;
				startMatrix();
				if(LapsesForBomb<=0) {
					PlantBomb(5);	//Planta bomba
				}
				// With 15 s or less left, a special is planted and the table stops reshuffling.
				if(timer.getRemainingTime()<=15.0f) {
					PlantSpecial(6);	//Planta paloma
					enabled = false;
				}
			// State 4 plays the hit, then MoveBottles applies the new BottleValues.
			gameMaster.SetState(4);
		lapse = 0.0f;
		}
	}
	
	public void MoveBottles() {
		for(byte i = 0; i < 16; i++) {
			bottleTriggers[i].SetValue(BottleValues[i]);
		}
		gameObject.BroadcastMessage("MakeMove");
		audioManager.Play(audioClip, transform);
	}
	
	public void StartTable() {
		startMatrix();
		for(byte i = 0; i< 16; i++) {
			GameObject aux = GameObject.Find("AttachPointBotellas" + i + "/ArosBottle"); 
			bottleTriggers[i] = (ArosBottle)aux.GetComponent(typeof(ArosBottle));
			bottleTriggers[i].SetValue(BottleValues[i]);
		}
	}
	
	private void startMatrix (){
		// reordena a las botellas
		byte i;
		byte j ;
		bool swapped;
		
		//Para cada botella de la mesa (16 en total)
		for(i = 0; i<16; i++) {
			//Decide que valor tiene y almacena el valor en el arreglo.
			BottleValues[i] = (byte)Values[Mathf.RoundToInt(Random.value*(Values.Length-1))];
		}
		
		byte[] PlayerPos =  new byte[4];	//Guarda las 4 posiciones para los 4 jugadores
		
		// Las posiciones de los jugadores están guardadas en las primeras 4 posiciones del arreglo
		byte k = 0;
		for(i = 0; i<4;i++) {	//Itera para cada jugador
			k = 0;
			do {	//Hasta que se cumpla la condicion interna
				// Positions 0 and 15 are half as likely as the others.
				j = (byte)Mathf.RoundToInt(Random.value * 15);	//Obtiene un valor aleatorio para una botella
				
				// After 16 random misses the player gets no marked bottle, and PlayerPos keeps 0.
				if(BottleValues[j] > Values[0]) {	//Evitar botellas que son de un valor mayor a lenta
					BottleValues[j] = i;
					PlayerPos[i] = j;
					break;
				}
				k++;
			}
			while(k<16);
		}
		
		//Tambien se evalua que no hayan dos botellas rapidas al mismo tiempo
		swapped = false;
		byte T1 = 0;
		//Itera hasta cambiar todas las botellas rapidas o hasta entrar al ciclo mas de 16 veces
		do {
			swapped = true;
			for(byte i2 = 0 ; i2 < 15 ; i2 ++)	//Checa cada botella
			{
				if(BottleValues[i2] < Values[0])	//Si es mayor a lenta...
				{
					// Neighbourgh(i2,3) is true when i2 is not in the last column. The right
					// neighbour is exchanged with the bottle below it; indexes past 15 wrap in
					// Swap.
					if(Neighbourgh(i2,3) && BottleValues[i2+1] < Values[0])	//Si el vecino derecho es mayor a lenta, entonces...
					{
						Swap(i2+1,i2+5);	//Cambia ese vecino por uno de la siguiente fila
						swapped = false;
					}
					if(Neighbourgh(i2,4) && BottleValues[i2+4] < Values[0])	//Si el vecino de abajo es mayor a lenta, entonces...
					{
						Swap(i2+4,i2+1);	//Cambia el vecino de abajo por el vecino derecho
						swapped = false;
					}
				}			
			}
			T1++;
		}
		while(!swapped && T1<16);	//Checa si no ha swapped y menor a 16 ciclos
	}
	
	/// <summary>
	/// Only says whether a neighbour exists in that direction on the 4x4 grid, not its value.
	/// Position 7 has no Right, 12 has no Down.
	/// </summary>
	private bool Neighbourgh(int Pos, int Chk)	//Revisa si hay botellas rapidas adyacentes
	{
		const int Up = 1;
		const int Left = 2;
		const int Right = 3;
		const int Down = 4;
		
		switch(Chk)
		{
		case Up:
			if(Pos - 4 >= 0)
				return true;
			break;
		case Left:
			if(Pos % 4 != 0)
				return true;
			break;
		case Right:
			if(((Pos + 1) % 4) != 0)
				return true;
			break;
		case Down:
			if(Pos + 4 < 16)
				return true;
			break;
		}
		return false;
	}
	
	private void Swap(int a, int b)	//No es visto por editor de otros scripts
	{
		// Only b wraps: 16 becomes 1, 20 becomes 5. Callers keep a within 0–15.
		if(b > 15)
			b -= 15;
		
		byte temp = BottleValues[a];
		BottleValues[a] = BottleValues[b];
		BottleValues[b] = temp;
	}
	
	private void PlantSpecial (byte Type)	//Plantar paloma o chicharito!
	{
		//Ver el jugador con menor punteo
		int[] player = gameState.PlayersScore;
		
		int chk = player[0];	//Compara cada uno de los jugadores, toma aquel con menor punteo
		byte col = 0;	//Determina la columna donde esta el jugador segun su jugador
		// Picks the lowest score. A player tying the current minimum takes the column with chance
		// 1/2 at each tie.
		for(byte i = 1; i < player.Length; i++)
		{
			if(chk > player[i])
			{
				chk = player[i];
				col = i;
			}
			if(chk == player[i] && Random.value > 0.5f)
			{
				col = i;
			}
		}
		
		//Planta paloma
		byte tPos = (byte) (Mathf.RoundToInt(Random.value * 3) * 4 + col);	//Escoge una botella de su columna
		
		byte tries = 0;	//Cuenta las botellas revisadas en la columna
		while(true){	//Busca la posicion con mayor valor en su columna
			if(BottleValues[tPos] < Values[0])	//Si no es la mayor...
			{
				// Walks down the column and wraps to its top. tries limits the search to the
				// column's 4 bottles.
				tPos += 4;	//Muevete a la de abajo
			}
			else
				break;	//Pero si la encuentra, sal de ahi
			
			if(tPos > 15)	//Checa que no se salga del rango
				tPos = col;	//Y si lo hace, vete a la primera de su columna
			
			if(++tries >= 4)	//Si ya reviso toda la columna, no hay donde plantar
				return;
		}
		
		BottleValues[tPos] = Type;	//Planta el special en esa posicion
	}
	
	private void PlantBomb (byte Type)
	{
		byte tPos = (byte) (Mathf.RoundToInt(Random.value*15));	//Escoge una botella aleatoria
		
		// No try limit: at least one bottle must have a value of Values[0] or more, or this never
		// exits.
		while(true){	//Busca la posicion con mayor valor
			if(BottleValues[tPos] < Values[0])	//Si no es la mayor...
			{
				tPos += 1;	//Muevete a la de la derecha
			}
			else
				break;	//Pero si la encuentra, sal de ahi
			
			if(tPos > 15)	//Checa que no se salga del rango
				tPos = 0;	//Y si lo hace, vete a la primera posicion
		}
		
		BottleValues[tPos] = Type;
	}

	
	public bool IsMoving ( int bottle) {
		return bottleTriggers[bottle].IsMoving();
	}
	
	//Funciones Globales:
	//*******************
	public void NewHiddingTime (float newTime ) {
		gameObject.BroadcastMessage("SetHiddingTime", newTime, SendMessageOptions.DontRequireReceiver);
	}
	
	public float GetHiddingTime () {
		// Reads bottle 0 only; NewHiddingTime broadcasts the same value to every bottle.
		return bottleTriggers[0].GetHiddingTime();
	}
}
