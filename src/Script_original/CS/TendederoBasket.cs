/*
 * Slides the basket along its local x axis at speed. When an object carrying TendederoEgg enters
 * its trigger, it passes the basket's points and golden flag to that egg's Hit and then destroys
 * the egg.
 */
using UnityEngine;

public class TendederoBasket : MonoBehaviour {
	
	[HideInInspector]
	public float			speed;
	[HideInInspector]
	public int				points;
	[HideInInspector]
	public TendederoTendedero.Level			currentLevel;
	[HideInInspector]
	public bool				goldenBasket;
	
	void Update()
	{
		transform.Translate(Vector3.right * Time.deltaTime * speed);
	}
	
	void OnTriggerEnter(Collider colliderInfo)
	{
		if(colliderInfo.transform.GetComponent(typeof(TendederoEgg))){
			(colliderInfo.transform.GetComponent(typeof(TendederoEgg)) as TendederoEgg).Hit(points, goldenBasket);
			
			Destroy(colliderInfo.gameObject);
		}
	}
}
