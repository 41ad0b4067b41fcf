/*
 * Holds the game's audio clips; the bundle loader overwrites the first two donaFlorinda entries at
 * wake.
 */
using UnityEngine;

public class PozoleAudioContainer : MonoBehaviour
{
	public AudioClip mainMusic;
	public AudioClip[] eat;
	public AudioClip finishPozole;
	public AudioClip[] donaFlorinda;
	public AudioClip[] surprise;
	public AudioClip kick;
	public AudioClip spk_general_rewardshort;
	

}
