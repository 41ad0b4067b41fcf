/*
 * Fades this object to full alpha over two seconds, then calls the game's ShowFinalMenu after 2.5
 * seconds.
 */
using UnityEngine;

public class JalalacuerdaFadeOut : MonoBehaviour {
	
	private JalalacuerdaGame manager;
	
	public void  LaunchFadeOut ( JalalacuerdaGame gameManager  ){
		manager =gameManager;
		iTween.FadeTo(gameObject, 1, 2);
		Invoke("ShowFinalMenu", 2.5f);
	}
	
	void  ShowFinalMenu (){
		manager.ShowFinalMenu();
	}
}
