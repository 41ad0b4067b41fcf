/*
 * Holds the Globos sound clips: GlobosPlayer plays globoDrops and Waterflow, and GlobosSpawn plays
 * globoExplo and globosSurprice.
 */
using UnityEngine;

public class GlobosIncidental : MonoBehaviour
{
	// PUBLIC MEMBERS //
	
	public AudioClip[] globoExplo;
	public AudioClip[] globoInfla;
	public AudioClip[] globoDrops;
	public AudioClip[] globosPen;
	public AudioClip[] globosSurprice;
	public AudioClip Waterflow;
	public AudioClip reward;
	
	// CONSTRUCTOR METHOD //
	
	public GlobosIncidental()
	{
	}
}
