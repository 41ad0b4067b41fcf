/*
 * Plays each clip on a new GameObject with its own AudioSource, scaling effects by masterFXVolume
 * and music by masterMusicVolume; both masters come from the saved options once GameOptions has
 * read them. The Play, PlayMusic and PlayRandomBox overloads fill in defaults and meet in
 * PlaySource, which returns the source so callers can Stop or FadeOut it.
 */
using UnityEngine;
using System.Collections;

// Plays every sound of the game on its own AudioSource at the emitter, at the volumes saved in the options.
public class AudioManager : MonoBehaviour {
	public float masterFXVolume = 1f;
	public float masterMusicVolume = 1f;
	private GameOptions gameOptions;
	private bool optionsRead;

	void Awake() {
		// Survives scene loads, so the volumes read once stay in place.
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
	}

	// The volumes saved on the NAND, once they are read.
	void Update() {
		// optionsRead makes the read happen once, on the first frame after GameOptions finishes
		// reading.
		if (!optionsRead && gameOptions != null && gameOptions.readDataDone) {
			optionsRead = true;
			UpdateOptionsData();
		}
	}

	// Volumes are kept 0..10 in the options.
	public void UpdateOptionsData() {
		if (gameOptions == null)
			return;
		OptionsData data = gameOptions.getOptionsData();
		// A saved volume of 7 gives 0.7.
		masterFXVolume = data.volumeSFX / 10f;
		masterMusicVolume = data.volumeMusic / 10f;
	}

	public AudioSource Play(AudioClip clip, Transform emitter) {
		return Play(clip, emitter, 1f, 1f, false, false);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume) {
		return Play(clip, emitter, volume, 1f, false, false);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch) {
		return Play(clip, emitter, volume, pitch, false, false);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch, bool randomPitch) {
		return Play(clip, emitter, volume, pitch, randomPitch, false);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch, bool randomPitch, bool randomVolume) {
		// A volume of 0.5 with masterFXVolume 0.7 plays at 0.35.
		return PlaySource(clip, emitter, volume * masterFXVolume, pitch, randomPitch, randomVolume, false);
	}

	public AudioSource PlayMusic(AudioClip clip, Transform emitter, float volume, float pitch, bool randomPitch, bool randomVolume) {
		return PlaySource(clip, emitter, volume * masterMusicVolume, pitch, randomPitch, randomVolume, false);
	}

	public AudioSource PlayAndLoopMusic(AudioClip clip, Transform emitter) {
		return PlaySource(clip, emitter, masterMusicVolume, 1f, false, false, true);
	}

	public AudioSource PlayRandomBox(AudioClip[] clips, Transform emitter) {
		return PlayRandomBox(clips, emitter, 1f, 1f, false, false);
	}

	public AudioSource PlayRandomBox(AudioClip[] clips, Transform emitter, float volume, float pitch) {
		return PlayRandomBox(clips, emitter, volume, pitch, false, false);
	}

	public AudioSource PlayRandomBox(AudioClip[] clips, Transform emitter, float volume, float pitch, bool randomPitch) {
		return PlayRandomBox(clips, emitter, volume, pitch, randomPitch, false);
	}

	public AudioSource PlayRandomBox(AudioClip[] clips, Transform emitter, float volume, float pitch, bool randomPitch, bool randomVolume) {
		if (clips == null || clips.Length == 0)
			return null;
		// Random.Range with ints never returns clips.Length, so each index it picks is in range.
		return Play(clips[Random.Range(0, clips.Length)], emitter, volume, pitch, randomPitch, randomVolume);
	}

	public void Stop(AudioSource source) {
		if (source == null)
			return;
		source.Stop();
		// Destroying the holder removes the GameObject that PlaySource made for the sound.
		Destroy(source.gameObject);
	}

	public void FadeOut(AudioSource source, float time, bool destroy) {
		if (source != null)
			StartCoroutine(DoFadeOut(source, time, destroy));
	}

	IEnumerator DoFadeOut(AudioSource source, float time, bool destroy) {
		float start = source.volume;
		float elapsed = 0f;
		// Stops early if the source was destroyed during the fade; a time of zero skips the loop
		// and stops at once.
		while (source != null && elapsed < time) {
			elapsed += Time.deltaTime;
			source.volume = Mathf.Lerp(start, 0f, elapsed / time);
			yield return null;
		}
		if (source == null)
			yield break;
		source.Stop();
		if (destroy)
			Destroy(source.gameObject);
	}

	// A one-shot source follows its emitter and goes once the clip ends; music loops until stopped.
	private AudioSource PlaySource(AudioClip clip, Transform emitter, float volume, float pitch, bool randomPitch, bool randomVolume, bool loop) {
		if (clip == null)
			return null;
		GameObject holder = new GameObject("Audio " + clip.name);
		if (emitter != null) {
			holder.transform.position = emitter.position;
			holder.transform.parent = emitter;
		}
		AudioSource source = (AudioSource)holder.AddComponent(typeof(AudioSource));
		source.clip = clip;
		// Random volume keeps 80 to 100 percent of the volume, and random pitch 90 to 110 percent
		// of the pitch.
		source.volume = randomVolume ? volume * Random.Range(0.8f, 1f) : volume;
		source.pitch = randomPitch ? pitch * Random.Range(0.9f, 1.1f) : pitch;
		source.loop = loop;
		source.Play();
		if (!loop)
			Destroy(holder, clip.length / Mathf.Max(0.01f, Mathf.Abs(source.pitch)));
		return source;
	}
}
