/*
 * Steers a computer-controlled plane. At start it reads each block's two escape slots from that
 * block's AvionObstacles. Each frame it watches BlockConstructor's current obstacle, and when that
 * changes it picks one of the block's slots as a target height. Between changes it drives
 * AvionPlayer.Move toward the target and clears the moving flag once within 0.09 units of it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/AvionCPUPlayer")]
public class AvionCPUPlayer  : MonoBehaviour {
	
	
	BlockConstructor blockConstuctor;
	AvionPlayer thisPlayer;
	
	byte[,] scapeSlots;
	byte nextObstacle;
	byte currentObstacle;
	
	float movingSpeed;
	float precision;
	
	Vector2 bottomTop;
	float slotSize;
	float targetPosition;
	int direction;
	
	float movingFactor;
	
	float accurrancy;
	
	
	
	void Start () {
		
		blockConstuctor = GameObject.Find("World/AttachPointCilindroMundial02/CilindroMundial03").GetComponent(typeof(BlockConstructor)) as BlockConstructor;
		thisPlayer = GetComponent(typeof(AvionPlayer)) as AvionPlayer;

		//huecos de escape de cada bloque (abajo, arriba), en casillas de slotSize desde la altura minima
		bottomTop = new Vector2(22.5f, 24.5f);
		// Four slots over the 2-unit band give 0.5 units each, so slot 2 maps to 22.5 + 2 × 0.5 =
		// 23.5.
		slotSize = (bottomTop.y - bottomTop.x) / 4;
		precision = 10;
		accurrancy = 0.5f;
		scapeSlots = new byte[blockConstuctor.block.Length, 2];
		for(int n = 0; n < blockConstuctor.block.Length; n++) {
			AvionObstacles obstacles = blockConstuctor.block[n].GetComponent(typeof(AvionObstacles)) as AvionObstacles;
			scapeSlots[n, 0] = (byte) obstacles.obstaclesUbication[0];
			scapeSlots[n, 1] = (byte) obstacles.obstaclesUbication[1];
		}


	}
	
	
	void Update () {
		//paramos el cpu entre bloque y bloque
		if(nextObstacle == currentObstacle) {
			//programamos el movimiento al siguiente bloque
			if(currentObstacle > 0) {
				if(Mathf.Abs(targetPosition - transform.position.y) > 0.09f){
					movingFactor = direction * precision * Time.deltaTime;
					thisPlayer.Move(movingFactor);
				} else {
					thisPlayer.moving = false;
				}
			}
			
		}
		//si hay cambio de bloque seleccionamos como movernos desde el anterior bloque al siguiente
		else {
			currentObstacle = blockConstuctor.GetCurrentObstacle();
			SelectTarget();
		}
		nextObstacle = blockConstuctor.GetCurrentObstacle();
		
	}
	
	void SelectTarget() {
		
		byte newPosition = 0;
		
		// With accuracy 0.5, half the time it takes the slot on the side it is nearer to: a plane
		// closer to the bottom edge gets column 0 and otherwise column 1; the rest of the time the
		// choice is a coin flip. Obstacle values are block index + 1, hence the - 1.
		if(Random.value > accurrancy) {
			float small = bottomTop.y - transform.position.y;
			float big = transform.position.y - bottomTop.x;
			
			if(small > big) {
				newPosition = scapeSlots[currentObstacle-1,0];
			}
			else {
				newPosition = scapeSlots[currentObstacle-1,1];
			}
		}
		else {
			if(Random.value > accurrancy)
				newPosition = scapeSlots[currentObstacle-1,0];
			else
				newPosition = scapeSlots[currentObstacle-1,1];	
		}
		
		targetPosition = bottomTop.x + newPosition * slotSize;
		// Negated because a positive Move direction lowers the plane.
		direction = (int) Mathf.Sign(targetPosition - transform.position.y) * -1;
	}

}
