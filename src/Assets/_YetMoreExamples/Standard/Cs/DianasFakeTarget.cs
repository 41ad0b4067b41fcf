/*
 * Reports whether the linked DianasTarget counts as alive: false with no target, while it has
 * children for pointValue 9, otherwise while it is not hit.
 */
using UnityEngine;

public class DianasFakeTarget : MonoBehaviour {
	
	public DianasTarget myTarget;
	
	public bool IsAlive(){
		if(myTarget){
			if(myTarget.pointValue == 9){
				if(myTarget.transform.GetChildCount() > 0){
					return true;
				}else{			
					return false;
				}
			}else{
				return (!myTarget.Hitted());
			}
		}else{
			return (false);
		}
	}

}
