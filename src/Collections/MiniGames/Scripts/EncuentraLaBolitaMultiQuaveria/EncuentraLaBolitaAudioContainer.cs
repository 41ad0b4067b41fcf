/*
 * Holds the capsule game's audio clips as inspector-set fields, with no behaviour of its own.
 */
using UnityEngine;

public class EncuentraLaBolitaAudioContainer : MonoBehaviour {
	
	#region Instance fields and properties
	
	public AudioClip mechanism, capsuleOpening, semaphore;
	
	public AudioClip[] steal;
	
	public AudioClip[] surprise;
	
	public AudioClip rewardSPK, looseSPK, mainMusicStart, mainMusicLoop, mainMusicEnd, snd_inferfas_presscontinue ;
	
	#endregion
}
