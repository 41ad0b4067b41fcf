/*
 * Animates a flip-book dance by swapping the renderer's main texture among the first three entries
 * of gameState.animationTextures. The swap happens every changeTime seconds, picked once at Start
 * in 0.2–0.6 s, and never shows the same frame twice in a row.
 */
using UnityEngine;

public class GallinasDancingChicken : MonoBehaviour {
    float minTime = 0.2f;
    float maxTime = 0.6f;
    float changeTime;
    int curIndex;
    float lastChange;
    GallinasGameState gameState;

	// Use this for initialization
	void Start ()
    {

        changeTime = Random.Range(minTime, maxTime);
        gameState = (GallinasGameState)FindObjectOfType(typeof(GallinasGameState));
	}
	
	// Update is called once per frame
	void Update () {
	    if(Time.timeScale == 0)
            return;

        if(Time.time - lastChange > changeTime)
        {
            // The integer Random.Range excludes its maximum, giving 0–2; a repeat steps back one,
            // wrapping 0 to 2.
            int randonIndex = Random.Range(0,3);
            randonIndex = randonIndex <= 2 ? randonIndex : 2;
            if (randonIndex == curIndex)
                randonIndex = curIndex != 0 ? curIndex - 1 : 2;

            curIndex = randonIndex;

            renderer.material.mainTexture = gameState.animationTextures[randonIndex];
            lastChange = Time.time;
        }
	}
}
