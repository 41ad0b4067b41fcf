using UnityEngine;

// Sons do jogo: [0] música, [1] giro do cryptex, [3] nova figura; audioClipsRandom: festejos ao acertar a figura
public class AnimalarioAudioClips : MonoBehaviour
{
	public AudioClip[] audioClips;
	public AudioClip[] audioClipsRandom;
}
