/*
 * Turns the player's chosen movement into MoveController commands each physics step. The direction
 * from LaTraesPlayer is used only while it is Moving, and the character runs when that direction's
 * length passes movementTreshold, otherwise it idles. OnGameOver, sent by broadcast, keeps it idle
 * from then on.
 */
using UnityEngine;

[RequireComponent(typeof(LaTraesPlayerActions))]
[RequireComponent(typeof(MoveController))]
public class LaTraesHumanInput : MonoBehaviour 
{
  public float movementTreshold;
  
  private MoveController moveController;
  private LaTraesPlayerActions playerActions;
  
  private Vector3 movementDirection;
  
  private bool gameOver;
  
  private WiiRemote remote;
  private int playerNumber;


  void Start()
  {
    moveController = gameObject.GetComponent(typeof(MoveController)) as MoveController;
    playerActions = gameObject.GetComponent(typeof(LaTraesPlayerActions)) as 
      LaTraesPlayerActions;
    
    playerNumber = playerActions.playerNumber;
    // TargetDirection mode makes MoveController follow the targetDirection set in FixedUpdate.
    moveController.targetMode = TargetMode.TargetDirection;
  }
  
  void FixedUpdate()
  {
    LaTraesPlayer player = gameObject.GetComponent(typeof(LaTraesPlayer)) as LaTraesPlayer;
    movementDirection = player.state == LTPlayerStates.Moving ? player.movementDirection : Vector3.zero;
    if(movementDirection.magnitude > movementTreshold && !gameOver)
      moveController.currentMovementType = MovementType.Running;
    else
      moveController.currentMovementType = MovementType.Idle;
    
    moveController.targetDirection = movementDirection;
    
  }
  
  void OnGameOver()
  {
    gameOver = true;
  }
}
