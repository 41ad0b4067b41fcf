/*
 * Holds current message types on an object kept across scene loads.
 */
using UnityEngine;

public class MessageContainer : MonoBehaviour {

	public ChavoMessageType curMessage;

	public ChavoMessageType auxMessage;



	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
