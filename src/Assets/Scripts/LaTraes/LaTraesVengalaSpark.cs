/*
 * Alternates the spark material between the first two sparkTextures every changeInterval seconds,
 * and holds the rotation the object started with.
 */
using UnityEngine;

public class LaTraesVengalaSpark : MonoBehaviour {

	public float changeInterval = 1;
	private float lastChange;
	public Texture[] sparkTextures;
	private int currentTexture = 0;
	private Material sparkMaterial;
	private Quaternion rotation;
	
	private void Start () {
		sparkMaterial = (Material)((Renderer)gameObject.GetComponent(typeof(Renderer))).material;
		rotation = transform.rotation;
	}
	
	private void Update () {
		// Restoring the world rotation each frame keeps the spark from turning with its parent.
		transform.rotation = rotation;
		if(Time.time-lastChange<changeInterval)
			return;
		sparkMaterial.mainTexture = sparkTextures[currentTexture];
		lastChange = Time.time;
		currentTexture = currentTexture==1?0:1;
	}
}
