/// <summary>
/// Pozole steam spawner: Sirve para instanciar el vapor de la sopa en el blender, sin tener que crear un script mas especializado
/// </summary>

using UnityEngine;

public class PozoleSteamSpawner : MonoBehaviour {
	
	/// <summary>
	/// Public, so Unity serializes it; null until assigned in the Inspector.
	/// </summary>
	public Transform particleSpawnPoint;
}
