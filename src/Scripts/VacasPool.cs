/*
 * Builds and arranges the row of cows behind firstCow. Start sizes firstCow.cowsArray to maxPool
 * and fills slots 1 onward with clones placed separation apart along x, each with a random idle
 * animation. PositionCows later moves those clones back into the same row, using firstCow's stored
 * position and rotation.
 */
using UnityEngine;

public class VacasPool : MonoBehaviour {
	public VacasCow firstCow;
	public GameObject cowModel;
	public float separation = 1.1f;
	public int maxCows = 60;
	public int maxPool = 17;

	// Use this for initialization
	void Start () {
		firstCow.cowsArray = new GameObject[maxPool];
		StartCows();
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void StartCows()
	{
		Vector3 myPos = firstCow.transform.position;
		// Index 0 is left unset here; with maxPool 17 the loop makes 16 clones.
		for (int i=1; i < maxPool; i++)
		{
			GameObject currenCow = (GameObject)Instantiate(cowModel, myPos, Quaternion.Euler(0, 0, 359));
			currenCow.tag = "Clone";
			currenCow.name = "Vaca " + i;
			
			((Animation)currenCow.GetComponentInChildren(typeof(Animation))).CrossFade("Idle"+(1+Mathf.RoundToInt(Random.value)));
			
			Vector3 reposition = myPos;		
			// Clone i sits i times separation from the first cow, so with 1.1 the third clone is
			// 3.3 units along x.
			reposition.x += separation*(i);
			currenCow.transform.position = reposition;
			firstCow.cowsArray[i] = currenCow;
		}
	}
	
	public void PositionCows()
	{
		Vector3 pos = firstCow.originalPos;
		Vector3 prevPos = pos;
		Quaternion ori = firstCow.originalOri;
		
		for(int i = 1; i < maxPool; i++)
 		{
		    // Adds one separation before each placement, giving the same spacing as StartCows.
		    prevPos.x += separation;
			GameObject cowGo = firstCow.cowsArray[i];
			cowGo.transform.position = prevPos;
			cowGo.transform.rotation = ori;
		}
	}
}
