/*
 * Holds the snow head transform that a brain freeze shows and hides.
 */
using UnityEngine;

public class FrioCerebralSnowHeadReference : MonoBehaviour {
	public Transform myHead;
}
