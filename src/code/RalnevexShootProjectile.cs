/*
 * Moves a projectile toward finalPosition by a fixed fraction on each unpaused frame. On arrival
 * it hides the projectile, spawns impact particles, plays a wood or target sound and destroys
 * itself a second later.
 */
using UnityEngine;

//This class moves a projectile from its initial position to its final position and plays its impact

public class RalnevexShootProjectile : MonoBehaviour
{
	public float increment;
	public Vector3 initialPosition;
	public Vector3 finalPosition;
	public GameObject particles;
	public RalnevexPlayer player;
	private float distance;
	private Vector3 pointMe;
	private bool isInstantiateParticles;
	public AudioClip[] snd_tumba_impact_target;
	public AudioClip[] snd_tumba_impact_wood;
	private RalnevexAudioContainer audioContainer;
	public bool isCollisionTarget;
	private RalnevexGameState ralnevexGS;
	
	void Awake()
	{
		ralnevexGS = (RalnevexGameState) FindObjectOfType(typeof(RalnevexGameState));
		audioContainer = FindObjectOfType(typeof(RalnevexAudioContainer)) as RalnevexAudioContainer;
	}
	
	void Start()
	{
		// Overwrites any start position set in the inspector with the spawn position.
		initialPosition = transform.position;
		isInstantiateParticles = false;
		isCollisionTarget = false;
	}
	
	/* Called once per frame */
	void Update()
	{
		if (Time.timeScale != 0)
		{
			// Progress is counted per frame: an increment of 0.25 reaches 1 on the fourth frame.
			// Lerp clamps values past 1, so the projectile rests at finalPosition.
			distance += increment;
			transform.position = Vector3.Lerp(initialPosition, finalPosition, distance);
			if (distance >= 1 && !isInstantiateParticles)
			{
				InstantiateParticles();
				isInstantiateParticles = true;
				Sound();
			}
		}
	}
	
	void InstantiateParticles()
	{
		renderer.enabled = false;
		// Without the collider, the projectile raises no further triggers.
		Destroy(collider);
		GameObject impact = (GameObject) Instantiate(particles, transform.position, transform.rotation);
		// Parenting lets DestroyMe remove the particles together with the projectile.
		impact.transform.parent = transform;
		Invoke("DestroyMe", 1f);
	}
	
	void DestroyMe()
	{
		Destroy(gameObject);
	}
	
	public void PlayRegreatSound()
	{
		audioContainer.PlayAwardShortSound(player);
	}
	
	void Sound()
	{
		// isCollisionTarget picks the sound set, and an empty set plays nothing.
		if (snd_tumba_impact_wood.Length > 0 && !isCollisionTarget)
		{
			ralnevexGS.audioManager.PlayRandomBox(snd_tumba_impact_wood, transform, 1f, 1f, false, false);
		}
		else if (snd_tumba_impact_target.Length > 0 && isCollisionTarget)
		{
			ralnevexGS.audioManager.PlayRandomBox(snd_tumba_impact_target, transform, 1f, 1f, false, false);
		}
	}
}
