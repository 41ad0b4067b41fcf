/*
 * Sets isActive once any object tagged "Player" comes within 2 units, checking every 0.25 seconds.
 * Nothing here resets the flag; LaTraesPaloma clears it when its flight ends.
 */
using UnityEngine;

public class LaTraesPalomaHolder : MonoBehaviour {
    public bool isActive;
    public GameObject[] players;
    float time;
    float revisionTime = 0.25f;
	// Use this for initialization
	void Start () {
        // The list is gathered only once, so objects tagged later are never checked.
        players = GameObject.FindGameObjectsWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if(time>=revisionTime)
        {
            foreach (GameObject player in players)
            {
                if (Vector3.Distance(transform.position, player.transform.position) < 2f)
                {
                    isActive = true;
                    break;
                }
            }
            // The timer resets whether or not a player was found, so the next check comes 0.25
            // seconds later.
            time = 0;
        }
	}
    /// <summary>
    /// Editor-only wire sphere for locating the holder in the scene view.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(this.transform.position, 1.5f);
    }
}
