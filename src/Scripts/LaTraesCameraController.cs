/*
 * Moves and tilts the camera by how far the farthest child of playerHolder is from scenarioCenter.
 * Start records the resting position and runs Initialize, which tweens the camera, captures its
 * settled forward and up vectors, then sets isActive. Update measures the clamped distance.
 * FixedUpdate steps currentMovement toward a target offset at speed units per second and blends
 * the view from forward toward up.
 */
using UnityEngine;
using System.Collections;

public class LaTraesCameraController : MonoBehaviour 
{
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

  private float playerDistance;
  private float currentMovement;
  
  /// <summary>
  /// Equals one fixed step of movement, so stopping once the gap is inside it keeps the camera from
  /// overshooting back and forth around the target.
  /// </summary>
  private float snapTreshold;
  
  private bool isActive;

  void Start()
  {
    movementDirection.Normalize();
    initialPosition = transform.position;
    snapTreshold = speed*Time.fixedDeltaTime;
    StartCoroutine(Initialize());
  }
  
  void Update()
  {
    if(!isActive)
      return;
      
    UpdatePlayerDistance();
  }
  
  void FixedUpdate()
  {
    if(!isActive)
      return;
      
    float t;
    float direction;
    float movement;
    
    // Assumes maxPlayerDistance exceeds minPlayerDistance; with 5 and 15, a distance of 10 gives t
    // 0.5 and a target of half maxMovement, while players at the max distance give a target of 0.
    t = (playerDistance - minPlayerDistance) / (maxPlayerDistance - minPlayerDistance);
    movement = (1-t)*maxMovement;
    
    direction = movement - currentMovement;
    
    if(Mathf.Abs(direction) < snapTreshold)
      return;
    
    direction /= Mathf.Abs(direction);
        
    currentMovement += direction*speed*Time.deltaTime;
    
    transform.position = initialPosition + movementDirection*currentMovement;
    
    // With maxAngle 45 at full movement the weight is 0.5, halfway between the perpendicular
    // forward and up vectors, which is 45 degrees.
    transform.forward = Vector3.Lerp(initialForward, initialUp, (currentMovement/maxMovement)*maxAngle/90);
  }
  
  void UpdatePlayerDistance()
  {
    playerDistance = 0;
    
    for(short i = 0; i < playerHolder.childCount; i++)
    {
      float distance;
      
      distance = Vector3.Distance(scenarioCenter, playerHolder.GetChild(i).transform.position);
      
      if(distance > playerDistance)
        playerDistance = distance;
    }
        
    if(playerDistance > maxPlayerDistance)
      playerDistance = maxPlayerDistance;
    
    if(playerDistance < minPlayerDistance)
      playerDistance = minPlayerDistance;
  }
  
  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere(scenarioCenter, minPlayerDistance);
    Gizmos.DrawWireSphere(scenarioCenter, maxPlayerDistance);
  }
  
  IEnumerator Initialize()
  {
    yield return new WaitForSeconds(1);
    iTween.MoveTo(gameObject, initialPosition, 3);
    iTween.RotateTo(gameObject, new Vector3(65, 0, 0), 2);
    yield return new WaitForSeconds(2);
    initialForward = transform.forward;
    initialUp = transform.up;
    isActive = true;
  }
}
