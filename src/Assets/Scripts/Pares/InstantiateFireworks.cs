using UnityEngine;

// Fireworks: while enabled, a copy of the firework prefab bursts at a random point of the area every interval, scaled by fireworksSizePercent.
[AddComponentMenu("Scripts/Pares/InstantiateFireworks")]
public class InstantiateFireworks : MonoBehaviour {
	
	public GameObject firework;
	public Vector3 area = new Vector3(3.0f, 1.5f, 0.0f);
	public float interval = 0.4f;
	public float lifeTime = 2.0f;
	public float fireworksSizePercent = 0.5f;
	
	private float timeLapse;
	
	// Update is called once per frame
	void Update () {
		timeLapse += Time.deltaTime;
		if (firework == null || timeLapse < interval)
			return;
		timeLapse = 0;
		
		Vector3 offset = new Vector3(Random.Range(-area.x, area.x), Random.Range(-area.y, area.y), Random.Range(-area.z, area.z));
		GameObject curFirework = Instantiate(firework, transform.position + offset, Quaternion.identity) as GameObject;
		curFirework.transform.localScale = Vector3.one * fireworksSizePercent;
		Destroy(curFirework, lifeTime);
	}
}
