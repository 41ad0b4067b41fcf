/*
 * Inspector data for one menu game: logo, screenshot, name, number, active flag.
 */
using UnityEngine;

public class MenuEntry: MonoBehaviour {

	public Texture2D gameLogo;
	public Texture2D gameScreen;

	public string gameName="NewGame";

	public int gameNumber=-1;
	public bool isActive=true;
}
