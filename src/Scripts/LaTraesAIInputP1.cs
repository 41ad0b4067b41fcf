using UnityEngine;

// The input of a CPU player: LaTraesPlayer steers it itself (AIFollow1, AIFlee, AIChace, AIFlee2) towards points.
[RequireComponent(typeof(LaTraesPlayerActions))]
[RequireComponent(typeof(MoveController))]
public class LaTraesAIInputP1 : MonoBehaviour 
{
  /// <summary>
  /// Only switches MoveController to target points; this script reads no input itself.
  /// </summary>
  void Start()
  {
    (gameObject.GetComponent(typeof(MoveController)) as MoveController).targetMode = TargetMode.TargetPoint;
  }
}
