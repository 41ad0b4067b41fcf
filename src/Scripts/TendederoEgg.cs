/*
 * An egg held by its player with gravity off until LaunchEgg sets its z, tilts it back 80 degrees
 * and fires it forward at force. LaunchEgg also unparents the egg and marks it as thrown. Once the
 * egg is in flight, Update stops it from going past z 2.4. Hitting a Bound object splashes and
 * destroys it. Hit credits the owning player and removes the egg.
 */
using UnityEngine;

public class TendederoEgg : MonoBehaviour 
{
    TendederoAudioContainer audioContainer;
    public GameObject splashEffect;
	float timeDelayToDie = 4f;
    public Material[] splashColor;
    public Material[] eggColor;
    public AudioClip splashSound;
    AudioManager audioManager;
    [HideInInspector]
    public TendederoPlayer player;
	[HideInInspector]
	public float force;
	float angle = 80;
	bool isThrowed;
	float lastPosition;
	bool splashSoundPlayed;

	void Start () 
	{
		rigidbody.useGravity = false;
        audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
        audioContainer = FindObjectOfType(typeof(TendederoAudioContainer)) as TendederoAudioContainer;
	}

	public void LaunchEgg(Vector3 positionOffset)
	{
		transform.position = new Vector3(transform.position.x , transform.position.y, positionOffset.z);
		rigidbody.useGravity = true;
		
		Vector3 angleVector = transform.eulerAngles;
				
		angleVector.x = -angle;
		
		transform.eulerAngles = angleVector;
		
		rigidbody.velocity = transform.forward * force;

		lastPosition = transform.position.z;

		transform.parent = null;

		isThrowed = true;
	}

	void Update()
	{
		if(isThrowed)
		{
			// Past 2.4 the previous frame's z is restored, pinning the egg at that depth while x
			// and y keep moving. The splash sound plays only on the first such frame.
			if(transform.position.z > 2.4f)
			{
				if(!splashSoundPlayed)
				{
					splashSoundPlayed = true;
					audioContainer.PlaySplashSound(transform);
				}

				Vector3 currentPosition = transform.position;
				currentPosition.z = lastPosition;
				transform.position = currentPosition;
			}

			lastPosition = transform.position.z;
		}	
	}
    
    void OnCollisionEnter(Collision colliderInfo)
    {
		audioContainer.PlayMetalSound(transform);

		if (colliderInfo.gameObject.CompareTag("Bound"))  
        { 
			SelfDestruct();
        }     
    }
    
    public void Hit(int points, bool goldenBasket)
	{
		// A golden basket triples the points, so 10 becomes 30.
		if(goldenBasket)
			points = points * 3;

		player.AddScore(points);
		Destroy(gameObject);
	}
    
	/// <summary>
	/// playerNumber is 1-based, so player 1 uses eggColor[0].
	/// </summary>
	public void SetEggColor()
	{
		(((transform.FindChild("huevo")).GetComponent(typeof(MeshRenderer))) as MeshRenderer).material = eggColor[player.playerNumber - 1];
	}

    void SelfDestruct()
	{
        audioManager.Play(splashSound, transform);
        Destroy(rigidbody);
	    Destroy(GetComponent(typeof(SphereCollider)) as SphereCollider);
	    Destroy(GetComponent(typeof(MeshRenderer)) as MeshRenderer);
        (splashEffect.GetComponent(typeof(MeshRenderer)) as MeshRenderer).material = splashColor[player.playerNumber - 1];
		splashEffect = Instantiate(splashEffect, transform.position, Quaternion.identity) as GameObject;
		Destroy((GetComponentInChildren(typeof(Transform)) as Transform).gameObject);
		Destroy(splashEffect, timeDelayToDie);
		// Both the splash and the egg live for timeDelayToDie seconds (4), which leaves time for
		// the effect to show.
		Destroy(gameObject, timeDelayToDie);
	}
}
