/*
 * Switches a title-screen character between an idle smile and a happy celebration, and plays a
 * sound at most once. ChangeToHappy starts the celebration and a timer coroutine. ChangeToIdle
 * only records the request while waitingForHappy is set, and the coroutine applies it when the
 * celebration ends.
 */
using UnityEngine;
using System.Collections;

public class TitleScreenShield : MonoBehaviour {
	
	public Animation playerAnimation;
	public AudioClip sndHappy;
	
	public bool idleOn = true;
	public bool waitingForHappy = false;
	public bool isPlaying = false;
	private AudioSource sourcePlaying;

	public void PlaySound(AudioManager sndManager, AudioClip sndToPlay, float volume){
		// The returned source is kept, so later calls play nothing while it is still held.
		if(sourcePlaying == null){
			sourcePlaying = sndManager.Play(sndToPlay, Camera.main.transform, volume,1,false,false);
		}
	}
	
	public void ChangeToIdle (FaceChanger faceChanger, ChavoCharacters characterSel){
		idleOn = true;
		if(!waitingForHappy){
			playerAnimation.CrossFade("IdleWait");
			faceChanger.ChangeExpressionTo(characterSel, Expressions.Sonrisa);
		}
	}
	
	public void ChangeToHappy (FaceChanger faceChanger, ChavoCharacters characterSel){
		idleOn = false;
		// A celebration starts only from IdleWait, so calls made during one are ignored.
		if(playerAnimation.IsPlaying("IdleWait")){
			waitingForHappy = true;
			playerAnimation.CrossFade("HappyLoop");
			faceChanger.ChangeExpressionTo(characterSel, Expressions.Festejo);
			StartCoroutine(WaitForAnimationTime(faceChanger,characterSel));
		}
	}


	IEnumerator WaitForAnimationTime(FaceChanger faceChanger, ChavoCharacters characterSel){
		float animationTime= playerAnimation["HappyLoop"].length;
		yield return new WaitForSeconds(animationTime);
		// This goes back to idle only if ChangeToIdle ran during the wait, but waitingForHappy is
		// cleared either way.
		if(idleOn){
			playerAnimation.CrossFade("IdleWait");
			faceChanger.ChangeExpressionTo(characterSel, Expressions.Sonrisa);
		}
		waitingForHappy = false;
	}
	
	
}
