/*
 * Draws a horizontal volume slider and, when its value changes, applies that value to an example
 * music source, plays a sample clip at that volume and tells the AudioManager to update its
 * options data. Update recomputes the slider's pixel rectangle each frame from screen-fraction
 * settings. The slider itself is drawn either by this component's OnGUI, when imIndepenent is set,
 * or by another script calling DrawSlider from its own OnGUI.
 */
using UnityEngine;
using System.Collections;

public class CommonBarBehavior : MonoBehaviour
{
		public float minValue, leftScreenPos, leftScreenPosWide, topScreenPos, topScreenPosWide, widthValue,
				widthValueWide, heightValue, heightValueWide;
		public GUISkin myGUISkin;
		public AudioClip exampleAudio;
		public AudioSource exampleMusicSource;
		private AudioManager sndManager;
		private bool playingSound;
		public bool imIndepenent;
		private float curW, curH, curL, curT, sH, sW;
		public float curValue = 1, lastValue = 1, maxValue = 1;

		private void Start ()
		{
				sndManager = (AudioManager)FindObjectOfType (typeof(AudioManager));
		}

		private void Update ()
		{
				sH = Screen.height;
				sW = Screen.width;

				float res = sH / sW;

				// A height-to-width ratio above 0.7 selects the standard fractions: 4:3 gives
				// 0.75. A 16:9 screen gives 0.5625 and uses the wide fractions.
				if (res > 0.7f) {
						curH = sH * heightValue;
						curW = sW * widthValue;
						curL = sW * leftScreenPos;
						curT = sH * topScreenPos;
				} else {
						curH = sH * heightValueWide; 
						curW = sW * widthValueWide;
						curL = sW * leftScreenPosWide;  
						curT = sH * topScreenPosWide;
				}

		}

		private void OnGUI ()
		{
				if (imIndepenent) {
						Rect barPosition = new Rect (curL, curT, curW, curH);
	
						// The value is rounded to one decimal: 0.437 becomes 4.37, then 4, then
						// 0.4. So a change is only detected when the slider crosses a 0.1 step.
						curValue = Mathf.Round (10f * GUI.HorizontalSlider (barPosition, curValue,
								minValue, maxValue, myGUISkin.horizontalSlider, myGUISkin.horizontalSliderThumb)) / 10f;
				
						if (curValue != lastValue) {
								DoChangeSound ();
								lastValue = curValue;
						}
				}
		}

		/// <summary>
		/// Like any GUI call, this only works when invoked during an OnGUI pass.
		/// </summary>
		public void DrawSlider ()
		{
				Rect barPosition = new Rect (curL, curT, curW, curH);
	
				curValue = Mathf.Round (10f * GUI.HorizontalSlider (barPosition, curValue,
						minValue, maxValue, myGUISkin.horizontalSlider, myGUISkin.horizontalSliderThumb)) / 10f;
				
				if (curValue != lastValue) {
						DoChangeSound ();
						lastValue = curValue;
				}
		}

		private void DoChangeSound ()
		{
				// While a sample clip's 0.1 second wait is running, a change skips everything,
				// including music volume and UpdateOptionsData. The caller still updates
				// lastValue, so that step is never reapplied.
				if (playingSound == false) {
						playingSound = true;
						if (exampleMusicSource) {
								exampleMusicSource.volume = curValue;
								playingSound = false;
						}
						if (exampleAudio) {
								AudioSource.PlayClipAtPoint (exampleAudio, Camera.main.transform.position, curValue);
								sndManager.UpdateOptionsData ();
								StartCoroutine (DoWaitForSound (0.1f));
						}
				}
		}

		private IEnumerator DoWaitForSound (float delay)
		{
				yield return new WaitForSeconds (delay);
				playingSound = false;
		}

}
