/*
 * Lands a thrown glue bullet. The first frame it reaches y 0 it is pinned to the ground and
 * frozen, and Pop swaps the balloon for the liquid with a splash sound; it then shrinks linearly
 * and is destroyed after splatDuration seconds. Players entering its trigger are slowed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/La Traes/La Traes Glue Bullet")]
public class LaTraesGlueBullet : MonoBehaviour 
{
  public float stickySpeed = 3;
  
  public float maxStickyTime = 3;
  
  public Renderer balloon;
  
  public Renderer liquid;
  
  public ParticleEmitter particles;
  
  public float splatDuration = 5;
  
  public AudioClip splashSound;
  
  private float lapseTime;
  private bool doShrink;
  private float newScale;
  
  private AudioManager audioManager;
  
  void Start()
  {
    audioManager = (AudioManager)GameObject.Find("/AudioManager").GetComponent(typeof(AudioManager));
    
    lapseTime = 0;
    
    doShrink = false;
  }
  
  void Update()
  {
    // doShrink makes the landing run once, even while the bullet stays at ground level.
    if(transform.position.y <= 0 && !doShrink)
    {
      Vector3 pos;
      
      pos = transform.position;
      
      pos.y = 0;
      
      rigidbody.useGravity = false;
      rigidbody.isKinematic = true;
      
      transform.position = pos;
            
      doShrink = true;
      
      StartCoroutine(Pop());
    }
    
    
    if(doShrink)
    {
      lapseTime += Time.deltaTime;
      
      // With splatDuration 5, the scale is 0.5 after 2.5 seconds.
      newScale = 1 - lapseTime/splatDuration;
      
      if(lapseTime <= splatDuration)
        transform.localScale = Vector3.one*newScale;
      else
        Destroy(gameObject);
    }
  }
  
  /// <summary>
  /// Needs at least three values, in the order stickySpeed, maxStickyTime, splatDuration.
  /// </summary>
  public void SetValues(float[] newValues)
  {
    stickySpeed = newValues[0];
    maxStickyTime = newValues[1];
    splatDuration = newValues[2];
  }
  
  void OnTriggerEnter(Collider collInfo)
  {
    if(collInfo.gameObject.tag == "Player")
    {
      ((LaTraesPlayerActions)collInfo.gameObject.GetComponent(typeof(LaTraesPlayerActions))).DoGetSlown();
    }
  }
  
  IEnumerator Pop()
  {
    AudioSource popSound;

    popSound = audioManager.Play(splashSound, transform, 1, 1, false, false);

    popSound.rolloffFactor = 0;
    
    balloon.enabled = false;
    
    // The liquid appears one frame after the balloon hides.
    yield return 0;
    
    liquid.enabled = true;
  }
  
}
