//C#

[UnityEngine.AddComponentMenu("Scripts/Common/Texture Effects")]
public class TextureEffects : UnityEngine.MonoBehaviour {
	
	public int textureIndex = 0;
	public UnityEngine.Vector2 movementEffect;
	
	private UnityEngine.Material effectTexture;
	
	// Use this for initialization
	void Start () {
		// textureIndex must be within the renderer's material count.
		effectTexture = renderer.materials[textureIndex];
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows with total time. For example, (0.1, 0) after 10 s gives (1, 0).
		effectTexture.mainTextureOffset = movementEffect * UnityEngine.Time.time;
	}
}
