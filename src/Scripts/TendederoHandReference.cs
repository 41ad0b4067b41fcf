/*
 * Holds references to a character's left hand, right hand and spine, set in the Inspector, and
 * hands them out through getters.
 */
using UnityEngine;

public class TendederoHandReference : MonoBehaviour 
{
  	enum Side
  	{
  		Left = 100,
  		Right
  	}
  
  	public Transform leftHand;
  	public Transform rightHand;
  	public Transform spine;
  	
  	public Transform GetSpine ()
  	{
  		return spine;
  	}
  	
  	public Transform GetLeftHand ()
  	{
  		return leftHand;
  	}
  
  	public Transform GetRightHand ()
  	{
  		return rightHand;
  	}
}
