/*
 * Each frame while the manager is in Running or Introduction, the rope's "Idle" animation is
 * restarted whenever it stops. Each restart also bobs the camera point, plays the rope sound
 * through the shared audio container and schedules a short "press A" hint. The clip speed is
 * reapplied every frame from speed, so a value set by SetVelocity takes effect during the current
 * swing. OnGUI draws the hint only while showAdvice is set and the game is Running.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaRope")]
public class SaltaLaCuerdaRope : MonoBehaviour
{
		public Transform reference;
		public Transform point;
		
		Animation myAnimation;
		SaltaLaCuerdaManager manager;
		
		public AudioClip ropeSound;
		public AudioClip[] jaimitoSound;
		
		public Texture2D pressA;
		bool showAdvice = false;
		float speed = 0.6f;
		
		SaltaLaCuerdaAudioContainer audioContainer;

		// Use this for initialization
		void Start ()
		{
				speed = 0.6f;
				myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
				manager = FindObjectOfType(typeof(SaltaLaCuerdaManager)) as SaltaLaCuerdaManager;
				audioContainer = FindObjectOfType(typeof(SaltaLaCuerdaAudioContainer)) as SaltaLaCuerdaAudioContainer;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (manager.state == SaltaLaCuerdaManager.State.Running || manager.state == SaltaLaCuerdaManager.State.Introduction) {
						// A restart happens only when the previous swing has finished, so the bob,
						// the sound and the scheduled hint each fire once per swing.
						if (!myAnimation.isPlaying) {
								myAnimation.Play("Idle");
								StartCoroutine(JumpCameraCoroutine());
								audioContainer.PlayRopeSound(transform);
								// The delay is the clip's length minus 0.2 s, so the hint is
								// scheduled 0.2 s before that length elapses. For a 1.0 s clip,
								// the hint is scheduled at 0.8 s.
								Invoke("ShowAdvice", myAnimation["Idle"].length - 0.2f);
						} 
						// Set every frame rather than only at restart, so a speed change reaches
						// the animation immediately.
						myAnimation["Idle"].speed = speed;
				}
		}
	
		void OnGUI ()
		{
				if (showAdvice && manager.state == SaltaLaCuerdaManager.State.Running) {
							Rect position = new Rect(400, 50, 100, 200);
							GUI.DrawTexture(position, pressA);
				}
		}
		
		void ShowAdvice ()
		{
				StartCoroutine(ShowAdviceCoroutine());
		}
		
		/// <summary>
		/// The hint stays visible for 0.5 s, so it can carry over into the start of the next swing.
		/// </summary>
		IEnumerator ShowAdviceCoroutine ()
		{
				showAdvice = true;
				yield return new WaitForSeconds(0.5f);
				showAdvice = false;
		}
	
		
		/// <summary>
		/// The point rises in 30 steps of 0.01 (0.3 units in total) and then drops by the same
		/// amount. It ends where it started, and each step waits at least 0.01 s.
		/// </summary>
		IEnumerator JumpCameraCoroutine ()
		{
				for (int i = 0; i < 30; i++) {
						point.Translate(Vector3.up * 0.01f);
						yield return new WaitForSeconds(0.01f);
				}
				for (int i = 0; i < 30; i++) {
						point.Translate(Vector3.up * -0.01f);
						yield return new WaitForSeconds(0.01f);
				}
	
		}
		
		public void PlayJaimitoSound ()
		{
				audioContainer.PlayJaimitoSound();
		}
		
		/// <summary>
		/// Stores the playback speed that Update applies to the Idle clip.
		/// </summary>
		void SetVelocity (float nextVelocity)
		{
				speed = nextVelocity;
		}
		
}
