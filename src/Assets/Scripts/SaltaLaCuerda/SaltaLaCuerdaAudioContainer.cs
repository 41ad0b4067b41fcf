/*
 * Holds the clips for the rope-jumping game and plays them through the shared AudioManager, gating
 * rope and falling sounds on the manager's Running state. Music starts as a one-shot intro whose
 * length schedules the looping track, and is stopped each frame once the manager reaches Finish.
 */
using System;
using UnityEngine;

public class SaltaLaCuerdaAudioContainer : MonoBehaviour
{
    private AudioManager audioManager;
    public AudioClip laCuerdaMusic;
    public AudioClip dianasMusicStart;
    public AudioClip ropeSound;
    public AudioClip[] falling;
    public AudioClip award;
    public AudioClip lose;
    public AudioClip[] jaimito;
    private AudioSource musicSource;
    private SaltaLaCuerdaManager manager;

    void Awake()
    {
        manager = (SaltaLaCuerdaManager) FindObjectOfType(typeof (SaltaLaCuerdaManager));
        audioManager = (AudioManager) FindObjectOfType(typeof(AudioManager));
    }
	// Use this for initialization
	void Start () 
    {
        // jaimito is filled by SaltaLaCuerdaLoadSoundBundles in its Awake; for objects present at
        // scene load every Awake runs before any Start, so the clips are in place here.
        PlayJaimitoSound();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (manager.state == SaltaLaCuerdaManager.State.Finish)
            musicSource.Stop();
	}

    public void PlayMusic()
    {
        musicSource = audioManager.Play(dianasMusicStart, Camera.main.transform, 1f, 1f, false, false);
        // Delays the looping track by the intro clip's length in seconds, so the two play back to
        // back.
        Invoke("PlayMusicLoop", dianasMusicStart.length);
    }

    private void PlayMusicLoop()
    {
        musicSource = audioManager.PlayAndLoopMusic(laCuerdaMusic, Camera.main.transform);
    }

    public void PlayRopeSound(Transform emmiter)
    {
        if (manager.state == SaltaLaCuerdaManager.State.Running)
        {
            audioManager.Play(ropeSound, emmiter);
        }
    }
    public void PlayFallingSound(Transform emmiter)
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Length - 1.
        var index = UnityEngine.Random.Range(0, falling.Length);
        if (manager.state == SaltaLaCuerdaManager.State.Running)
        {
            audioManager.Play(falling[index], emmiter);
        }
    }

    public void PlayJaimitoSound()
    {
        var index = UnityEngine.Random.Range(0, jaimito.Length);
        audioManager.Play(jaimito[index], Camera.main.transform);
    }
    public void PlayAwardSound(int playerNumber)
    {
        // Plays no clip: player numbers are 1-based, so player 1 lights and animates HUD glow 0
        // with the first flag set.
        manager.commonHUD.DoShowIndividualGlow(playerNumber - 1, true, false);
        manager.commonHUD.DoAnimateGlow(playerNumber - 1);
    }
    public void PlayLoseSound(int playerNumber)
    {
        var remoteController = (CommonRemoteControl) FindObjectOfType(typeof (CommonRemoteControl));
        manager.commonHUD.DoShowIndividualGlow(playerNumber - 1, false, true);
        manager.commonHUD.DoAnimateGlow(playerNumber - 1);
        remoteController.DoWiimoteRumble(playerNumber - 1, .5f);
    }

}
