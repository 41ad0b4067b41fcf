/*
 * Inspector-assigned audio clips for the FrioCerebral game; the class holds no logic.
 */
using UnityEngine;

public class FrioCerebralAudioContainer : MonoBehaviour {
	
	public AudioClip[] eat;
	public AudioClip freeze;
	public AudioClip[] defreeze;
	public AudioClip mainMusic;
	public AudioClip mainMusicEnd;
	public AudioClip[] donaFlorinda;
	public AudioClip[] surprise;
	public AudioClip kick;
	public AudioClip[] steal;
	public AudioClip defreezeSPK;
}
