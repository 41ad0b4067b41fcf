/*
 * Builds the endless course from reusable blocks placed on numbered side children in turn.
 * usedBlock is a sliding window of the blocks in play and unUsedBlock is the pool. Each
 * GetNextBlock retires the oldest block, swaps in a random pooled one, raises the world's speed
 * every few blocks and queues the new block in obstacleList. obstacleList is a ring buffer that
 * AvionCPUPlayer reads through GetCurrentObstacle and that ObstaclePassed advances.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Avion/Control/BlockConstructor")]
public class BlockConstructor : MonoBehaviour {
	
	
	public int currentCountBlocks = 0;
	
	public int countBlocks;
	
	public ResetBlock[] block;
	public ResetBlock[] startBlock;
	
	public int initialBlocks;
	public int initialSide;
	public int numberOfSides;
	
	public int blocksToIncreaseSpeed = 2;
	public int speedIncrements 		 = 3	;
	
	public GameObject[] npcObjects;
	
	int currentSide;
	
	public int[] unUsedBlock ;
	public int[] usedBlock ;
	
	Transform myTransform;
	
	public int[] obstacleList = new int[13];
	
	AvionGameState gameStateManager;
	
	public RotateWorld worldRotator;
	
	byte nextObstacle;
	byte currentObstacle = 1;
	
	void Start () {
		currentCountBlocks = 0 ;
		currentSide = initialSide;
		myTransform = transform;
		
		// countBlocks must be at least initialBlocks, or the pool size is negative.
		usedBlock = new int[initialBlocks];
		unUsedBlock = new int[countBlocks - initialBlocks];
	
		int usedBlockCounter = 0;
		nextObstacle = (byte)(initialBlocks - 1);
		
		for(int i = 0 ; i < countBlocks ; i++) {
			if(i < initialBlocks) {
				usedBlock[i] = i;
			}
			else {
				if(usedBlockCounter < unUsedBlock.Length) {
					unUsedBlock[usedBlockCounter] = i;
					usedBlockCounter++;
				}
			}
		}

		LoadLevel();
	}
	
	void LoadLevel() {
		
		for(int i = 0 ; i < initialBlocks ; i++) {
			currentCountBlocks++;
			LocateStartBlock(i);
		}
		
	}
	
	void LocateStartBlock(int blockNumber) {
		
		Transform nextSide = GetNextSide();
		
		startBlock[blockNumber].transform.parent = nextSide;
		startBlock[blockNumber].transform.localPosition = Vector3.zero;
		startBlock[blockNumber].transform.localRotation = Quaternion.identity;

	}
	
	void LocateNextBlock(int blockNumber) {
		
		Transform nextSide = GetNextSide();
		
		block[blockNumber].transform.parent = nextSide;
		block[blockNumber].transform.localPosition = Vector3.zero;
		block[blockNumber].transform.localRotation = Quaternion.identity;
		AddNPC(blockNumber);
		
	}
	
	public void GetNextBlock() {
		
		currentCountBlocks++;

		// With blocksToIncreaseSpeed 2, speed rises by speedIncrements on every even count until
		// it reaches three times the base speed.
		if(currentCountBlocks % blocksToIncreaseSpeed == 0 && worldRotator.currentSpeed < worldRotator.speed * 3) {
			worldRotator.currentSpeed += speedIncrements;
		}
		

		if(currentCountBlocks <= 8) {
			// usedBlock[0] is read before GetNextRandomBlock shifts the window, so it names the
			// block being retired; up to the eighth block it is looked up in startBlock.
			startBlock[usedBlock[0]].AlertOnBecameInvisible();
			int blockNumber = GetNextRandomBlock();
			LocateNextBlock(blockNumber);
			AddObstacle((byte)blockNumber);
			
		}
		else {
			
			block[usedBlock[0]].AlertOnBecameInvisible();
			int blockNumber = GetNextRandomBlock();
			LocateNextBlock(blockNumber);
			AddObstacle((byte)blockNumber);
			
		}
		
	
	}
	
	Transform GetCurrentSide() {
		// Side children are named with two digits, so side 3 is found as 03.
		Transform currentSideTransform = myTransform.FindChild(currentSide.ToString("00"));
		return currentSideTransform;
	}
	
	Transform GetNextSide() {
		IncrementSide();
		return GetCurrentSide();
	}
	
	void IncrementSide() {
		currentSide++;
		// Sides run from 1 to numberOfSides and wrap.
		if(currentSide > numberOfSides) {
			currentSide = 1;
		}
	}
	
	/// <summary>
	/// With used 0, 1, 2 and pool 3, 4, picking pool slot 1 leaves used 1, 2, 4 and pool 3, 0, and
	/// returns 4.
	/// </summary>
	int GetNextRandomBlock() {
		int unUsedBlockSlot = Random.Range(0, unUsedBlock.Length);
		
		int freeAfterUse = usedBlock[0];
		
		for(int i = 0 ; i < initialBlocks - 1 ; i++) {
			usedBlock[i] = usedBlock[i + 1];
		}
		
		usedBlock[initialBlocks -1] = unUsedBlock[unUsedBlockSlot];
		
		unUsedBlock[unUsedBlockSlot] = freeAfterUse;
		
		return usedBlock[initialBlocks -1];
	}
	
	void AddObstacle(byte _nextObstacle) {
		
		nextObstacle++;
		if(nextObstacle == obstacleList.Length){
			nextObstacle = 0;
		}
		// Stored as block index + 1 so that 0 can mean no obstacle.
		obstacleList[nextObstacle] = (byte) (_nextObstacle + 1); 

	}
	
	public byte GetCurrentObstacle() {
		// Returns 0 when the read index has reached the last written slot.
		if(currentObstacle == nextObstacle) {
			return (byte) 0;
		}
		else {
			return (byte) obstacleList[currentObstacle];
		}
		

	}
	
	public void ObstaclePassed() {
		
		currentObstacle++;
		if(currentObstacle == obstacleList.Length) {
			currentObstacle = 0;
		}
		
	}
	
	void AddNPC(int blockNumber) {
		
		ResetBlock resetPoint = block[blockNumber].GetComponent(typeof(ResetBlock)) as ResetBlock;
		
		if(resetPoint.NPCContainers.Length > 0) {
			
			// Random.value rounds to 0 or 1, which picks one of the first two prefabs; the
			// container index runs from 0 to 2.
			GameObject npcObject = Instantiate( npcObjects[ Mathf.RoundToInt(Random.value) ])as GameObject;
			
			int loc = Random.RandomRange(0, 3);
			npcObject.transform.parent = resetPoint.NPCContainers[loc];
			npcObject.transform.localPosition = Vector3.zero;
			npcObject.transform.Rotate(-90,0,0);
			
		}
		
		
	}
	
	
}
