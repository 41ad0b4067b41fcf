/*
 * Debug overlay that prints the world positions of four background and score Transform pairs on
 * screen, one label per pair at y = 60, 70, 80 and 90 pixels. Every field must be assigned or
 * OnGUI fails.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour {

	public Transform background1;
	public Transform score1;
	public Transform background2;
	public Transform score2;
	public Transform background3;
	public Transform score3;
	public Transform background4;
	public Transform score4;
	
	void OnGUI() {
		// Each label rect is 500 pixels tall but starts only 10 pixels below the previous one, so
		// longer text runs into the next line.
		Rect rect = new Rect(150, 60, 500, 500);
		GUI.Label(rect, "Pos Background1 "+background1.position + " Pos score1 "+score1.position);
		
		Rect rect2 = new Rect(150, 70, 500, 500);
		GUI.Label(rect2, "Pos Background2 "+background2.position + " Pos score2 "+score2.position);
		
		Rect rect3 = new Rect(150, 80, 500, 500);
		GUI.Label(rect3, "Pos Background3 "+background3.position + " Pos score3 "+score3.position);
		
		Rect rect4 = new Rect(150, 90, 500, 500);
		GUI.Label(rect4, "Pos Background4 "+background4.position + " Pos score4 "+score4.position);
	}
	
}
