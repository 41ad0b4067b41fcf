/*
 * Randomly deals prize types onto the holes at the start of a round and sets game over when no
 * hole is left to dig. Start launches DoWaitHoles, which collects every object tagged Card, resets
 * each hole to Null and then calls AssignTypeHole. The holes array keeps that list for IsGameOver
 * and for NPC players that steer to holes by index.
 */
using UnityEngine;
using System.Collections;

public class CazaTesorosHoleManager : MonoBehaviour
{
	public GameObject [] holes;
	private CazaTesorosHole objCazaTesorosHole;
	private CazaTesorosHole aux;
	private int tipe;
	private CazaTesorosGameState CazaTesorosGSR;
	/// <summary>
	/// One special treasure plus 32, 15, 10 and 6 adds up to 64, which is the number of indices
	/// Random.Range(0,64) can return.
	/// </summary>
	public int maxNothing=32;
	public int maxCoins=15;
	public int maxRubi=10;
	public int maxDiamond=6;
	
	public void Start(){
		StartCoroutine("DoWaitHoles");
		CazaTesorosGSR=(CazaTesorosGameState)GameObject.Find("GameState").GetComponent(typeof(CazaTesorosGameState));		
	}
	
	public IEnumerator DoWaitHoles(){
		// By the end of this wait each hole's Start has run and tagged it Card, so the search
		// finds every hole.
		yield return new WaitForSeconds(0.2f);
		holes=GameObject.FindGameObjectsWithTag("Card");
		foreach(GameObject hole in holes){
			objCazaTesorosHole=(CazaTesorosHole)hole.GetComponent(typeof(CazaTesorosHole));
			objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.Null;
		}
		yield return new WaitForSeconds(0.2f);
		AssignTypeHole();
		StopCoroutine("DoWaitHoles");
		yield return 0;
	}
	
	public void IsGameOver(){
		// Returns at the first hole that is still enabled, so game over is set only when every
		// hole is finished.
		for(int i=0;i<holes.Length;i++){
			aux=(CazaTesorosHole)holes[i].GetComponent(typeof(CazaTesorosHole));
			if (aux.enabledHole==true){
				return;
			}
		}
		CazaTesorosGSR.gameOver=true;
	}
	
	public void AssignTypeHole(){
		// Runs right after every hole was reset to Null, so the special treasure lands on its
		// first draw.
		int randomNumber=Random.Range(0,64);
		objCazaTesorosHole=(CazaTesorosHole)holes[randomNumber].GetComponent(typeof(CazaTesorosHole));
		if(objCazaTesorosHole.thisTypeHole==EnumCazaTesorosTypeHole.Null){
			objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.SpecialTreasure;
		}
		
		for(int i=0;i<maxNothing;i++){
			randomNumber=Random.Range(0,64);
			objCazaTesorosHole=(CazaTesorosHole)holes[randomNumber].GetComponent(typeof(CazaTesorosHole));
			if(objCazaTesorosHole.thisTypeHole==EnumCazaTesorosTypeHole.Null){
				objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.Nothing;
			}
			else{
				// When the drawn hole is already taken, this undoes the step and draws again, so
				// each loop places exactly its count. Each loop needs that many Null holes left
				// among indices 0 to 63.
				i-=1;
			}
		}
		
		for(int i=0;i<maxCoins;i++){
			randomNumber=Random.Range(0,64);
			objCazaTesorosHole=(CazaTesorosHole)holes[randomNumber].GetComponent(typeof(CazaTesorosHole));
			if(objCazaTesorosHole.thisTypeHole==EnumCazaTesorosTypeHole.Null){
				objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.Coin;
			}else{
				i-=1;
			}
		}
		
		for(int i=0;i<maxRubi;i++){
			randomNumber=Random.Range(0,64);
			objCazaTesorosHole=(CazaTesorosHole)holes[randomNumber].GetComponent(typeof(CazaTesorosHole));
			if(objCazaTesorosHole.thisTypeHole==EnumCazaTesorosTypeHole.Null){
				objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.Rubi;
			}else{
				i-=1;
			}
		}
		
		for(int i=0;i<maxDiamond;i++){
			randomNumber=Random.Range(0,64);
			objCazaTesorosHole=(CazaTesorosHole)holes[randomNumber].GetComponent(typeof(CazaTesorosHole));
			if(objCazaTesorosHole.thisTypeHole==EnumCazaTesorosTypeHole.Null){
				objCazaTesorosHole.thisTypeHole=EnumCazaTesorosTypeHole.Diamond;
			}else{
				i-=1;
			}
		}
	}
}
