/*
 * On Awake, tags the parent object by the colour word in its name: azul, amarillo, rojo or verde.
 * It also stores the integer value that DardosDart compares with the player number and with 5.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosBalloon")]
public class DardosBalloon : MonoBehaviour
{
	public int ballonColor;
		
	void Awake ()
	{
		if(transform.parent.name.Contains("azul"))
		transform.parent.tag = "BalloonBlue";
		
		if(transform.parent.name.Contains("amarillo"))
		transform.parent.tag = "BalloonYellow";
		
		if(transform.parent.name.Contains("rojo"))
		transform.parent.tag = "BalloonRed";
		
		if(transform.parent.name.Contains("verde"))
		transform.parent.tag = "BalloonGreen";
	}
	
	public void SetValue(int newColor)
	{
		ballonColor = newColor;
	}
	
	public int GetValue()
	{
		return ballonColor;
	}
}
