/*
 * Whenever the object comes within minDistance of its MoveController's target, a new target is
 * picked from the node array. The node array belongs to the object named "NodeManager". Distance
 * is measured on the XZ plane, so height is ignored.
 */
using UnityEngine;

public class SillasChangeTarget : MonoBehaviour
{
		public MoveController myTarget;
		private SillasNodeManager myNode;
 
		private float minDistance = 2;
	
		private short minPoint = 2;
		private short maxPoint = 120;
		
	
		// Use this for initialization
		void Start ()
		{
				myTarget = (MoveController)gameObject.GetComponent(typeof(MoveController));
				myNode = (SillasNodeManager)GameObject.Find("NodeManager").GetComponent(typeof(SillasNodeManager));
		}
	
		// Update is called once per frame
		void Update ()
		{
				float temp;
			
				if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(myTarget.TargetPoint.x, myTarget.TargetPoint.z)) < 
						minDistance) {
						
						// The integer overload excludes maxPoint, so indices run from 2 to 119.
						temp= Random.Range((int)(minPoint), (int)(maxPoint));
						// This re-rolls until the index is neither 1 nor 111.
						while(temp == 1f || temp == 111f){
							temp= Random.Range((int)(minPoint), (int)(maxPoint));
						}
						
						myTarget.TargetPoint = myNode.punto[(int)temp];
						
						
						
				}
				
				
		}
		
}
