/*
 * Holds inspector-assigned audio clips, both arrays and single clips; it has no behaviour.
 */
using UnityEngine;

public class GGlobosAudioClips : MonoBehaviour {

	public AudioClip[] audioClipArray;
	public AudioClip[] audioClipRandomArray;
	public AudioClip[] audioClipNinosVoices;
	public AudioClip[] audioClipGameMasterVoices;
	public AudioClip audioClipSPKRewards;
	public AudioClip audioClipSPKLoose;
	public AudioClip[] audioClipSFXStealing;
}
