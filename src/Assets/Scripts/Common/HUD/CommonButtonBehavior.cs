/*
 * Drives a button shown by a GUITexture: it swaps the normal and click textures, plays the
 * parent's Animation clips and plays hover and click sounds on its own AudioSource. Every handler
 * and public method first bails out while a message is showing, which means any aux message or any
 * main message other than LowBattery. The locked flag freezes hover feedback. The inside flag and
 * lastAnimation let Update keep the animation in step with the pointer. Start must run before any
 * handler, because it finds the shared remote-control, audio and message objects those handlers
 * use.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]

public class CommonButtonBehavior : MonoBehaviour
{
		public Texture mouseClickTexture;
		public Texture mouseNormalTexture;
		public AudioClip sndOver, sndClick;
		public Animation myAnimation;
		public bool keepUpdating, staticImage;
	
		private AudioManager sndManager;
		/// <summary>
		/// Only Activate assigns this, and only to true; nothing in this class clears it.
		/// </summary>
		public bool down;
		private bool inside;
		/// <summary>
		/// Holds the last clip name DoPlayAnimation actually accepted, so Update does not restart
		/// the same clip every frame.
		/// </summary>
		private string lastAnimation;
		/// <summary>
		/// Set only through LockButton; while true, hover, exit and release handling and
		/// DoPlayAnimation do nothing.
		/// </summary>
		private bool locked;
		private CommonRemoteControl remoteControl;
		private MessageContainer messageContainer;
	
		private void Start ()
		{
				if (!staticImage && mouseNormalTexture) {
						guiTexture.texture = mouseNormalTexture;
				}
				// This replaces any value set in the Inspector with the parent's Animation. If the
				// parent has none, the result is null and every clip call below is skipped.
				myAnimation = transform.parent.GetComponent (typeof(Animation)) as Animation;
				remoteControl = (CommonRemoteControl)FindObjectOfType (typeof(CommonRemoteControl));
				sndManager = (AudioManager)FindObjectOfType (typeof(AudioManager));
				messageContainer = (MessageContainer)FindObjectOfType (typeof(MessageContainer));
		}

		private void Update ()
		{
				// This is the modal guard repeated in each method. While it holds, the inside flag
				// is not updated either, so hover state can go stale until the next enter or exit.
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
	
				if (!locked) {
						// This retries animation requests that DoPlayAnimation dropped because a
						// clip was still playing. For example, if the pointer enters during
						// "Intro", "Over" starts on the first frame after "Intro" ends.
						if (lastAnimation != "Over" && inside) {
								DoPlayAnimation ("Over");
						}
						if (lastAnimation != "Normal" && !inside) {
								DoPlayAnimation ("Normal");
						}
						if (guiTexture.texture != mouseClickTexture && inside && !staticImage) {
								guiTexture.texture = mouseClickTexture;
						}
				}
		}

		private void OnMouseExit ()
		{
				if (!gameObject.active) {
						return;
				}
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
	
				inside = false;
				if (!locked) {
						DoPlayAnimation ("Normal");
						if (!staticImage && mouseNormalTexture) {
								guiTexture.texture = mouseNormalTexture;
						}
				}
		}
	
		private void OnMouseEnter ()
		{
				if (!gameObject.active) {
						return;
				}
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
	
				inside = true;
	
				if (!locked) {
						DoPlayAnimation ("Over");
						// Each unlocked hover entry triggers this rumble call.
						remoteControl.DoMinWiimoteRumble (0);
						if (sndManager && audio && !AudioListener.pause) {
								audio.clip = sndOver;
								// Hover sounds play at 0.3 of the master FX volume; with a master
								// of 0.5, that is 0.15.
								audio.volume = 0.3f * sndManager.masterFXVolume;
								audio.Play ();
						}
						if (!staticImage && mouseClickTexture) {
								guiTexture.texture = mouseClickTexture;
						}
				}
		}
	
		private void OnMouseDown ()
		{			
				if (!gameObject.active) {
						return;
				}		
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
				if (!locked) {
						// The press, not the release, activates the button.
						Activate ();
				}
		}
	
		private void OnMouseUp ()
		{
				if (!gameObject.active) {
						return;
				}
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
		
				if (!locked) {
						if (myAnimation) {
								// This calls Play directly, bypassing DoPlayAnimation, so it can
								// cut off a running clip and leaves lastAnimation unchanged.
								myAnimation.Play ("Over");
						}
						if (!staticImage && mouseNormalTexture) {
								guiTexture.texture = mouseNormalTexture;
						}
				}
		}
	
		public void DoPlayAnimation (string animationName)
		{
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
				if (!locked) {
						if (myAnimation) {
								// A busy Animation drops the request without recording it, which
								// is what lets Update retry. With no Animation at all, the name is
								// still recorded.
								if (myAnimation.isPlaying) {
										return;
								} else {
										myAnimation.Play (animationName);
								}
						}
						lastAnimation = animationName;
				}
		}
	
		public void LockButton (bool flag)
		{
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
				// This assignment sits after the guard, so a lock or unlock requested while a
				// message is showing is lost, not deferred.
				locked = flag;
		
				if (locked) {
						if (myAnimation) {
								myAnimation.Play ("Active");
						}
						if (!staticImage && mouseClickTexture) {
								guiTexture.texture = mouseClickTexture;
						}
				} else {
						if (myAnimation) {
								myAnimation.Play ("Intro");
						}
						if (!staticImage && mouseNormalTexture) {
								guiTexture.texture = mouseNormalTexture;
						}
				}
		}
	
		/// <summary>
		/// This method does not check locked; OnMouseDown does, but a direct caller can activate a
		/// locked button.
		/// </summary>
		public void Activate ()
		{
				if ((messageContainer.auxMessage != ChavoMessageType.None) 
						|| ((messageContainer.curMessage != ChavoMessageType.None) && (messageContainer.curMessage != ChavoMessageType.LowBattery))) {
						return;
				}
				down = true;
		
				if (myAnimation) {
						myAnimation.Play ("Active");
				}
		
				if (sndManager && audio && !AudioListener.pause) {
						audio.clip = sndClick;
						// A click plays at 0.6 of the master FX volume, twice the hover level.
						audio.volume = 0.6f * sndManager.masterFXVolume;
						audio.Play ();
				}
		}
}
