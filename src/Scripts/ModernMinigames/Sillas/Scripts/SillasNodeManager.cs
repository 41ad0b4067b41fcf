using UnityEngine;

public class SillasNodeManager : MonoBehaviour {

	public int i;
	public Vector3[] punto = new Vector3[200];//tamaño se pone segun el numero de nodos que hay en el mapa

	/// <summary>
	/// Both default ranges span 150, which nodeDelta 15 divides evenly.
	/// </summary>
	public int minNodeXPosition = -75;
	public int maxNodeXPosition = 75;
	public int minNodeYPosition = -60;
	public int maxNodeYPosition = 90;
	public int nodeDelta = 15;
}
