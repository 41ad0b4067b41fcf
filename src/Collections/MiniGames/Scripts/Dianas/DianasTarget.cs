/*
 * Holds a gallery target's hit flag. IsHit sets it once, forwards to DianasStaticTarget or
 * DianasDynamicTarget on the same object, and for a non-hiding hit plays the hit sound and rumbles
 * the shooter's remote. staticReturned clears the flag.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasTarget")]
public class DianasTarget : MonoBehaviour {
	 
	 public bool isStatic;
	 public int pointValue = 1;
	 public float yAddon =0.5f;
	 public float zAddon =1.5f;
	 
	 private bool hitted;
	 private DianasGameState gameState;
	 
	// Use this for initialization
	void Awake () {
		gameState = (DianasGameState)FindObjectOfType(typeof(DianasGameState));
	}
	
	public void IsHit(bool hiding,int pNumber){
		
		// Further hits are ignored until staticReturned.
		if(hitted)
			return;
		
		if(isStatic){
			DianasStaticTarget target = (DianasStaticTarget)gameObject.GetComponent(typeof(DianasStaticTarget));
			target.IsHit();
		}else{
			DianasDynamicTarget target = (DianasDynamicTarget)gameObject.GetComponent(typeof(DianasDynamicTarget));
			target.IsHit();
		}
		if(!hiding){
			gameState.sndManager.Play(gameState.hitSound, Camera.main.transform);
			 // -1 marks a hit with no shooting player, as when a hare flips by itself.
			 if(pNumber!=-1){
				gameState.playersCursors.DoWiimoteRumble(pNumber, 0.1f);
			}
		}
		hitted=true;
	}
	
	public bool IsStatic(){
		return isStatic;
	}
	
	public bool Hitted(){
		return hitted;
	}
	
	public void Static(){
		isStatic = true;
	}
	
	public void staticReturned(){
		hitted = false;
	}
}
