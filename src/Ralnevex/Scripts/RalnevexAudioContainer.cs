using UnityEngine;

// The sounds of a hit: the metal of the target and the award of the player who hit it
public class RalnevexAudioContainer : MonoBehaviour
{
    private AudioManager audioManager;
    public AudioClip[] metal;
    public AudioClip[] awardShort;

    void Awake()
    {
        audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
    }

    public void PlayMetalSound(Transform emitter)
    {
        audioManager.PlayRandomBox(metal, emitter);
    }

    // The award plays in the room and on the speaker of the remote of the player who hit the target
    public void PlayAwardShortSound(RalnevexPlayer player)
    {
        audioManager.PlayRandomBox(awardShort, Camera.main.transform);
        if (player.isHuman)
        {
            RalnevexGameState.current.remoteControl.DoPlayRemoteAudio(player.playerNumber, RalnevexGameState.current.rewardSPK, 1);
        }
    }
}
