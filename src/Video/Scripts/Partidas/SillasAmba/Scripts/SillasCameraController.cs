/*
 * The camera slides along movementDirection and pitches further the closer the players stay to the
 * scenario centre. Initialize waits, tweens the camera to a 50° pitch, records the resulting
 * forward and up vectors, and only then activates the camera. While active, Update measures the
 * farthest child of playerHolder from scenarioCenter, and FixedUpdate turns that distance into a
 * target offset. The camera approaches the target at up to speed units per second.
 */
using UnityEngine;
using System.Collections;

public class SillasCameraController : MonoBehaviour {

  public Transform playerHolder;
  public float speed;
  public float maxMovement;
  public float maxAngle;
  public Vector3 movementDirection;
  public Vector3 scenarioCenter;
  public float minPlayerDistance;
  public float maxPlayerDistance;
  
  private Vector3 initialPosition;
  private Vector3 initialForward;
  private Vector3 initialUp;
  /// <summary>
  /// This is the distance of the farthest player, clamped to the range minPlayerDistance to
  /// maxPlayerDistance.
  /// </summary>
  private float playerDistance;  
  /// <summary>
  /// Current offset from initialPosition along movementDirection, ranging from 0 to maxMovement.
  /// </summary>
  private float currentMovement;
  private float snapTreshold;
  private bool isActive;
  
  void Start () 
  {
    // The direction is normalized so that currentMovement is measured in world units.
    movementDirection.Normalize();
    initialPosition = transform.position;
    StartCoroutine(Initialize());
  }
  
  void Update () 
  {
    if (!isActive) return;
    
    UpdatePlayerDistance();
  }
  
  void FixedUpdate () 
  {
    if (!isActive) return;
    
    // The distance is mapped inversely onto the movement range. With min 5, max 15, a distance of
    // 10 and maxMovement 4, the fraction is 0.5 and the target is (1 − 0.5) × 4 = 2.
    float partialDistance = (playerDistance - minPlayerDistance) / (maxPlayerDistance - minPlayerDistance);
    partialDistance = (1 - partialDistance) * maxMovement;
    
    float amountToMove = partialDistance - currentMovement;
    
    // The camera holds still once it is within snapTreshold of the target.
    if (Mathf.Abs(amountToMove) <= snapTreshold) return;
    
    float remainingMovement = Mathf.Abs(amountToMove);
    
    // This reduces the amount to its sign, ±1. It never divides by zero, because a zero amount
    // already returned above.
    amountToMove /= Mathf.Abs(amountToMove);
    
    // The step is capped at the remaining distance, so the camera never overshoots the target.
    currentMovement += amountToMove * Mathf.Min(speed * Time.deltaTime, remainingMovement);
    
    transform.position = initialPosition + movementDirection * currentMovement;
    // The forward vector tilts toward the recorded up vector in proportion to the offset. With
    // maxAngle 45 at full movement, the blend factor is 0.5.
    transform.forward = Vector3.Lerp(initialForward, initialUp, (currentMovement / maxMovement) * maxAngle / 90);
  }
  
  void UpdatePlayerDistance ()
  {
    // Starting at 0 means that an empty playerHolder falls to minPlayerDistance after clamping.
    playerDistance = 0;
  

    for (short i = 0; i < playerHolder.childCount; i++)
    {
      float holderDistance = Vector3.Distance(scenarioCenter, playerHolder.GetChild(i).transform.position);
      
      if (holderDistance > playerDistance)
        playerDistance = holderDistance;
    }
    
    if (playerDistance > maxPlayerDistance ) playerDistance = maxPlayerDistance;
    if (playerDistance < minPlayerDistance ) playerDistance = minPlayerDistance;
  }
  
  void OnDrawGizmosSelected ()
  {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere(scenarioCenter, minPlayerDistance);
    Gizmos.DrawWireSphere(scenarioCenter, maxPlayerDistance);
  }
  
  
  IEnumerator Initialize()
  {
    // Forward and up are read only after the 2 s rotation tween ends, so the tilt is measured from
    // the 50° pitch.
    yield return new WaitForSeconds(1f);
    
    iTween.MoveTo(gameObject, initialPosition, 3);
    
    iTween.RotateTo(gameObject, new Vector3(50, 0, 0), 2);
    
    yield return new WaitForSeconds(2f);
    initialForward = transform.forward;
    initialUp = transform.up;
   
    isActive = true;
    
  }
  
  
}
