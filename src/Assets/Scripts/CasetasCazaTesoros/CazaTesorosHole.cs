/*
 * Tracks how many times one buried hole has been dug and, on the final dig, spawns its prize and
 * retires the hole. Start hides the renderer and tags the object Card, which is how the hole
 * manager finds every hole before it assigns types. ChangeStateHole is the dig entry point. Once a
 * hole is used up, it asks the manager whether every hole is finished.
 */
using UnityEngine;

public class CazaTesorosHole : MonoBehaviour
{
	/// <summary>
	/// Number of digs so far, from 0 up to maxScoop.
	/// </summary>
	public int stateOfHole;
	private CazaTesorosGameState CazaTesorosGSR;
	private CazaTesorosHoleManager objCazaTesorosHoleManager;
	public bool isBusy;
	/// <summary>
	/// Set by the hole manager. A hole left as Null spawns no prize when it is finished.
	/// </summary>
	public EnumCazaTesorosTypeHole thisTypeHole=EnumCazaTesorosTypeHole.Null;
	public bool enabledHole=true;
	public int maxScoop=3;
	
	void Start ()
	{
		objCazaTesorosHoleManager=FindObjectOfType(typeof(CazaTesorosHoleManager)) as CazaTesorosHoleManager;
		gameObject.tag="Card";
		CazaTesorosGSR=(CazaTesorosGameState)GameObject.Find("GameState").GetComponent(typeof(CazaTesorosGameState));	
		// Overrides any Inspector value, so every hole takes three digs.
		maxScoop=3;
		transform.renderer.enabled=false;
	}
	
	/// <summary>
	/// With maxScoop 3, the first two calls raise stateOfHole to 1 and 2 and spawn particles. The
	/// third call raises it to 3, and the second block then runs in the same call.
	/// </summary>
	public void ChangeStateHole(CazaTesorosPlayerEnum digger){
		if(stateOfHole<maxScoop && enabledHole==true){
			stateOfHole+=1;
			Instantiate(CazaTesorosGSR.particlesPrefab,transform.position,transform.rotation);
		}
		// This block runs at most once, because it clears enabledHole and both blocks require it.
		if (stateOfHole>=maxScoop && enabledHole==true){
			enabledHole=false;
			switch(thisTypeHole){
			case EnumCazaTesorosTypeHole.Nothing:
					// The prizesPrefabs index follows the type: 0 Nothing, 1 Coin, 2 Rubi, 3
					// Diamond, 4 SpecialTreasure. Only indices 1 to 4 have the digger's number
					// stored as color on the spawned treasure.
					Instantiate(CazaTesorosGSR.prizesPrefabs[0],transform.position, CazaTesorosGSR.prizesPrefabs[0].transform.rotation);
			break;
			case EnumCazaTesorosTypeHole.Coin:
					Transform newObjectCoin= Instantiate(CazaTesorosGSR.prizesPrefabs[1],transform.position,
					CazaTesorosGSR.prizesPrefabs[1].transform.rotation) as Transform;
					(newObjectCoin.GetComponent(typeof(CazaTesorosDestroyTreasure)) as CazaTesorosDestroyTreasure).color=(int)digger;
			break;
			case EnumCazaTesorosTypeHole.Rubi:
					Transform newObjectRubi= Instantiate(CazaTesorosGSR.prizesPrefabs[2],transform.position,
					CazaTesorosGSR.prizesPrefabs[2].transform.rotation) as Transform;
					(newObjectRubi.GetComponent(typeof(CazaTesorosDestroyTreasure)) as CazaTesorosDestroyTreasure).color=(int)digger;
			break;
			case EnumCazaTesorosTypeHole.Diamond:
					Transform newObjectDiamond= Instantiate(CazaTesorosGSR.prizesPrefabs[3],transform.position,
					CazaTesorosGSR.prizesPrefabs[3].transform.rotation) as Transform;
					(newObjectDiamond.GetComponent(typeof(CazaTesorosDestroyTreasure)) as CazaTesorosDestroyTreasure).color=(int)digger;
			break;
			case EnumCazaTesorosTypeHole.SpecialTreasure:
					Transform newObjectSpecial= Instantiate(CazaTesorosGSR.prizesPrefabs[4],transform.position,
					CazaTesorosGSR.prizesPrefabs[4].transform.rotation) as Transform;
					(newObjectSpecial.GetComponent(typeof(CazaTesorosDestroyTreasure)) as CazaTesorosDestroyTreasure).color=(int)digger;
			break;
			}
			// Dropping the Card tag and shrinking the collider to zero size keep the spent hole
			// from being found or touched as a hole.
			gameObject.tag="Untagged";
			BoxCollider thisBoxColl=(BoxCollider)GetComponent(typeof(BoxCollider));
			thisBoxColl.size=new Vector3(0,0,0);
			thisBoxColl.isTrigger=false;
			// Runs after enabledHole is false, so the check already counts this hole as finished.
			objCazaTesorosHoleManager.IsGameOver();
			// Disabling the component does not block later ChangeStateHole calls. It is
			// enabledHole that makes those calls do nothing.
			enabled=false;
		}
	}
}
