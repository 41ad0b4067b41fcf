/*
 * Holds only an array of scream audio clips and has no behaviour.
 */
using UnityEngine;

public class CharCry : MonoBehaviour
{
	public AudioClip[] screams;
}
