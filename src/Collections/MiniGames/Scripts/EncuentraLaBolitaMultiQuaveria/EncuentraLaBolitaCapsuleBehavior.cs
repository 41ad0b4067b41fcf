/*
 * Tracks a capsule's candies, owner and screen point. Update refreshes current2DPos each frame for
 * the AI cursor. CreateCandies spawns candies and particles at the ap objects' positions, then
 * restores the original material and sets ownerPlayer to 0.
 */
using UnityEngine;

public class EncuentraLaBolitaCapsuleBehavior : MonoBehaviour {

	#region Instance fields and properties
	
	public int myCandies;
	
	public GameObject[] ap = new GameObject[5];
	
	public GameObject myCap;
	
	[HideInInspector] public bool alreadyUsed;
	
	[HideInInspector] public Vector3 current2DPos;
	
	public int ownerPlayer;
	
	[HideInInspector] public Material originalColor;
	
	EncuentraLaBolitaGameState ELBGameState;
	
	#endregion
	
	
	#region Instance methods

	void Awake() {
		// Saved so SetOriginalColor can put it back on the body and the cap.
		originalColor = renderer.material;
		ELBGameState = (EncuentraLaBolitaGameState)GameObject.Find("EncuentraLaBolitaGameState").GetComponent(typeof(EncuentraLaBolitaGameState));
	}

	void Update() {
		current2DPos = Camera.main.WorldToScreenPoint(transform.position);
	}

	/// <summary>
	/// noOfCandies must not exceed the filled entries of ap (five by default).
	/// </summary>
	public void CreateCandies(int noOfCandies) {
		myCandies = noOfCandies;
		Transform[] cand = new Transform[noOfCandies];
		for(int i = 0; i < noOfCandies; i++) {
			cand[i] = (Transform) Instantiate (ELBGameState.candyPrefab, ap[i].transform.position, ap[i].transform.rotation);
			cand[i].parent = transform;
			Instantiate (ELBGameState.createCandyParticlesPrefab, ap[i].transform.position, ap[i].transform.rotation);
		}
		SetOriginalColor();
	}
	
	public void SetOriginalColor() {
		gameObject.renderer.material = originalColor;
		myCap.renderer.material = originalColor;
		ownerPlayer = 0;
	}

	#endregion
}
