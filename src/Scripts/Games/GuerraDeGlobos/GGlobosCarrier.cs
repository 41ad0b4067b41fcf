using UnityEngine;

// The balloons a player carries on his back: shown all at once on a recharge, hidden one by one as they are thrown.
public class GGlobosCarrier : MonoBehaviour {

	public Renderer[] ballonRenders;

	public void setAllRenderEnabled(Material ballonMaterial){
		for(int i = 0; i < ballonRenders.Length; i++){
			ballonRenders[i].material = ballonMaterial;
			ballonRenders[i].enabled = true;
		}
	}

	public void disableBallonRender(int ballon){
		if(ballon >= 0 && ballon < ballonRenders.Length) ballonRenders[ballon].enabled = false;
	}
}
