/*
 * Drives the game master character: it keeps an idle animation playing, plays an introduction clip
 * half a second after Start, and while isActive throws a glue bullet every timeToLaunch seconds.
 * Update picks a random force for each throw, and the ThrowBullet coroutine plays the throw
 * animation and an occasional laugh, then spawns the bullet, passes it bulletValues and pushes it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/La Traes/La Traes Game Master")]
public class LaTraesGameMaster : MonoBehaviour 
{
  public GameObject glueBullet;
  /// <summary>
  /// Passed to each bullet's SetValues in order: stickySpeed, maxStickyTime, splatDuration.
  /// </summary>
  public float[] bulletValues = new float[]{3, 3, 5};
  public float timeToLaunch;
  
  public bool isActive;
  
  public AudioClip introduction;
  public AudioClip[] laughter;
  public AudioManager audioManager;
  
  private float yForce = 400;
  private float yBenchForce = 500;
  
  private float[] minMaxForce = new float[]{70, 150};
  private float[] minMaxBenchForce = new float[]{210, 240};
  
  private float currentTime;
  
  private Animation animationController;

  private string[] idleAnimations = new string[]{"Idle1", "Idle2", "Idle3"};

  private float nextSound;
  
  
  void Start()
  {
    currentTime = 0;
    
    animationController = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
    
    Invoke("PlayGameMasterSound", .5f);
  }
  
  
  void PlayGameMasterSound()
  {
    AudioSource playingSound;
    
    playingSound = audioManager.Play(introduction, transform, 1, 1, false, false);
    
    playingSound.rolloffFactor = .1f;   
  }
  
  
  void Update()
  {
    // Runs before the isActive check, so idle animations continue even while throwing is off.
    if(!animationController.isPlaying)
    {
      int rand = Random.Range(0, idleAnimations.Length);
      animationController.PlayQueued(idleAnimations[rand]);
    }
    
    if(!isActive)
      return;
    
    currentTime += Time.deltaTime;
    
    if(currentTime > timeToLaunch)
    {
      Vector3 finalForce;
      
      // About 70% of throws take a random horizontal direction scaled to 70–150 plus an upward
      // 400; the rest push 210–240 sideways along x, 500 up, and a 70–150 share along z.
      if(Random.value > .3f)
      {
        finalForce = Random.insideUnitSphere;
        finalForce.y = 0;
        finalForce = finalForce.normalized*Random.Range(minMaxForce[0], minMaxForce[1]);
        finalForce.y = yForce;
      }
      else
      {
        Vector3 oriantation = Random.insideUnitSphere;
        oriantation.y = 0;
        
        if(oriantation.x < 0)
          finalForce.x = -1;
        else if(oriantation.x > 0)
          finalForce.x = 1;
        else
          finalForce.x = 0;
        
        finalForce.x = finalForce.x*Random.Range(minMaxBenchForce[0], minMaxBenchForce[1]);
        finalForce.y = yBenchForce;
        finalForce.z = oriantation.normalized.z*Random.Range(minMaxForce[0], minMaxForce[1]);
      }
  
      StartCoroutine(ThrowBullet(finalForce));
      
      currentTime = 0;
    }
  }
  
  
  IEnumerator ThrowBullet(Vector3 force)
  {
    AudioSource playingSound;
    animationController.CrossFade("Throw");
    // The bullet appears 0.9 seconds after the throw animation begins.
    yield return new WaitForSeconds(.9f);
    // A new laugh starts only after the previous clip's length has elapsed, so laughs never
    // overlap.
    if (Time.time > nextSound) {
      int randLaugh = Random.Range(0, laughter.Length);
      playingSound = audioManager.Play(laughter[randLaugh], transform, 1, 1, false, false);
      nextSound = Time.time + laughter[randLaugh].length;
      playingSound.rolloffFactor = .01f;
    }
    GameObject bullet;
    bullet = (GameObject)Instantiate(glueBullet, new Vector3(.15f, 1.1f,-1), Quaternion.identity);
    ((LaTraesGlueBullet)bullet.GetComponent(typeof(LaTraesGlueBullet))).SetValues(bulletValues);
    bullet.rigidbody.AddForce(force);
    
  }
  
}
