/*
 * Plays the game music and card sound effects through a shared AudioManager, and drives the
 * per-player glow and rumble feedback for awards and losses. Awake looks up the LinceManager and
 * AudioManager that every other method relies on. Update stops the looping source that PlayMusic
 * stored once the manager's state is Finish, so PlayMusic has to have run before that state is
 * reached. Each card sound plays at the given transform only while the manager is Running.
 */
using UnityEngine;

public class LinceAudioContainer : MonoBehaviour
{
    
    AudioManager audioManager;
    LinceManager manager;
    public AudioClip linceMusic;
    public AudioClip[] cardHide, cardShowed;
    public AudioClip cardSelected, reward, lose;
    public AudioClip[] surprise;
    AudioSource musicSource;
    
    void Awake()
    {
    	manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;
    	audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
    }
    
    void Update()
    {
    	if(manager.state == LinceManager.State.Finish)
    		musicSource.Stop();	
    }
    
    public void PlayMusic()
    {
    	musicSource = audioManager.PlayAndLoopMusic(linceMusic, Camera.main.transform);
    }
    
    public void PlayCardHideSound(Transform emmiter)
    {
        
    	// Random.Range with int arguments excludes the upper bound, so r is a valid index from 0
    	// to Length - 1; it is drawn even when the sound is then skipped.
    	int r = Random.Range(0, cardHide.Length);
    	if(manager.state == LinceManager.State.Running)
    	{
            audioManager.Play(cardHide[r], emmiter);
    	}
    }
    
    public void PlayCardShowedSound(Transform emmiter)
    {
        int r = Random.Range(0, cardShowed.Length);
        if (manager.state == LinceManager.State.Running)
        {
            audioManager.Play(cardShowed[r], emmiter);
        }
    }
    
    public void PlayCardSelectedSound(Transform emmiter)
    {
        
    	if(manager.state == LinceManager.State.Running)
    	{
            audioManager.Play(cardSelected, emmiter);
    	}
    }
    
    public void PlaySurpriseSound(Transform emmiter)
    {
    	int r = Random.Range(0, surprise.Length);
    	if(manager.state == LinceManager.State.Running)
    	{
            audioManager.Play(surprise[r], emmiter);
    	}
    }
    
    /// <summary>
    /// Plays no audio: the 1-based player number becomes a 0-based HUD slot (player 2 uses slot 1),
    /// whose glow is shown with the award flag and animated, and that player's remote rumbles for
    /// 0.1.
    /// </summary>
    public void PlayAwardSound(int playerNumber)
    {
        CommonRemoteControl playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        manager.commonHUD.DoShowIndividualGlow((playerNumber - 1), true, false);
        manager.commonHUD.DoAnimateGlow((playerNumber - 1));
        playersCursors.DoWiimoteRumble((playerNumber - 1), 0.1f);
    }

    /// <summary>
    /// Same slot conversion as PlayAwardSound, but the glow uses the lose flag and there is no
    /// rumble.
    /// </summary>
    public void PlayLoseSound(int playerNumber)
    {
        manager.commonHUD.DoShowIndividualGlow((playerNumber - 1), false, true);
        manager.commonHUD.DoAnimateGlow((playerNumber - 1));
    }
}
