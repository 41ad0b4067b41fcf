/*
 * A garment on the line that slides right at the speed set from outside and shows a clean texture
 * picked at random. When an egg enters its trigger it switches to a dirty texture, rumbles the
 * egg's player and removes the egg.
 */
using UnityEngine;

public class TendederoClothes : MonoBehaviour 
{
	[System.Serializable]
	public class KindOfClothes 
	{
        public Texture2D cleanClothe;
        public Texture2D[] dirtyClothe;
	}

	public KindOfClothes[] kindOfClothes = new KindOfClothes[0];
    Material cleanClothesMaterial;
    Material dirtyClotheMaterial;
	int index;
	MeshRenderer clothe;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public int points;

	void Start () 
	{
		// The integer range excludes its upper bound, so the index stays valid for any non-empty
		// array.
		index = Random.Range(0, kindOfClothes.Length);

		Shader shader = Shader.Find("Transparent/Cutout/Diffuse");

		cleanClothesMaterial = new Material(shader);
		dirtyClotheMaterial = new Material(shader);
		cleanClothesMaterial.mainTexture = kindOfClothes[index].cleanClothe;
		clothe = GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
		clothe.material = cleanClothesMaterial;
	}
	
	void Update () 
	{
		transform.Translate(Vector3.right * Time.deltaTime * speed);	
	}
	
	void OnTriggerEnter (Collider colliderInfo)
	{
		if(colliderInfo.transform.GetComponent(typeof(TendederoEgg)))
		{
			TendederoEgg egg = colliderInfo.GetComponent(typeof(TendederoEgg)) as TendederoEgg;
			//Play rumble
			egg.player.Rumble();

			// The first dirty texture of the chosen kind is always used.
			dirtyClotheMaterial.mainTexture = kindOfClothes[index].dirtyClothe[0];
			clothe.material = dirtyClotheMaterial;
			
			Destroy(colliderInfo.gameObject);
		}
	}
}
