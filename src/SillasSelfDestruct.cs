using UnityEngine;

/// <summary>
/// Destroys its object once more than liveTime (1 s) has accumulated; a nonzero starting delta
/// shortens that.
/// </summary>
public class SillasSelfDestruct : MonoBehaviour {
	public float delta;
	private float liveTime = 1f;
	
	// Update is called once per frame
	void Update () {
		delta += Time.deltaTime;
		if(delta > liveTime)
			Destroy(gameObject);
	}
}
