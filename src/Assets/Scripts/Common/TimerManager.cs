using UnityEngine;

public class TimerManager : MonoBehaviour {
	
	public float Limit; //Minigame time selected
	public float DangerTimer; //Start of the warning dialogs
	public AudioClip DangerSound;
	public float[] FaceSize = new float[4];
	public float[] SignalSize = new float[4];
	
	private float currTime; //Current second of the minigame
	private float lastDelta = 0; //Last milisecond
	
	private bool alerted; //Controls warning output
	private bool initialized = false; //Controls the initial check of the timer to ignore some parts of the code
	private AudioManager sndManager;
	
	public int current;
	public bool paused = false;
	
	// Use this for initialization
	void Start () {
		sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	void OnGUI () {
		if(!paused){
			// Counts down only after startTimer has set currTime above zero.
			if(currTime > 0){
				var best = Time.deltaTime; //How many seconds from the last milisecond
				// OnGUI can run several times in one frame. A repeated deltaTime is treated as the
				// same frame and subtracted only once.
				if(best != lastDelta){
					currTime -= best;
				}
				
				// The warning plays once per ResetTimer. This object needs an AudioSource.
				if(currTime <= DangerTimer && !alerted){
					var audioSrc = GetComponent(typeof(AudioSource)) as AudioSource;
					audioSrc.clip = DangerSound;
					if(sndManager){
						audioSrc.volume = sndManager.masterFXVolume;
					}
					audioSrc.Play();
					alerted = true;
				}
				lastDelta = best;
			}
		} else {
			// While paused, the current deltaTime is recorded so the first unpaused call in that
			// frame does not subtract it.
			lastDelta = Time.deltaTime;
		}
	}
	
	public float getRemainingTime() {
		return currTime;
	}
	
	public void startTimer() {
		currTime = Limit;
		initialized = true;
	}
	
	public void playWarningSound() {
		sndManager.Play(DangerSound, Camera.main.transform);
	}
	
	/***************************
	* A notification should be displayed on the last 5 seconds or so...
	***************************/
	public bool isDangerTime() {
		// Stays false until startTimer runs, even though currTime starts at 0.
		if(currTime <= DangerTimer && initialized)
			return true;
		return false;
	}
	
	/****************************
	* Resets all array data to start fresh...
	****************************/
	public void ResetTimer(){
		// currTime is left as it is, and startTimer sets it again.
		lastDelta = 0;
		alerted = false;
		current = 0;
		initialized = false;
	}
	
	public void DoPauseTimer(bool flag){
		paused = flag;
	}
}
