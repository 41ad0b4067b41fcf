using UnityEngine;

/// <summary>
/// Only holds the right-hand transform set in the Inspector, with no behaviour of its own.
/// </summary>
public class GallinasPlayerShortCuts : MonoBehaviour 
{
	// *** SETUP IN INSPECTOR ***
	// Right hand position
	public Transform rightHand;
}
