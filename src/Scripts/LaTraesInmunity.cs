/*
 * Keeps this object on the player's position each frame and destroys it once more than timeExist
 * seconds have passed.
 */
using UnityEngine;

public class LaTraesInmunity : MonoBehaviour
{
    public GameObject player;

    public float delta = 0;
    public float timeExist = 3;

    void Start() {

    }

    void Update()
    {
        delta = delta + Time.deltaTime;

        if (delta > timeExist)
        {
            Destroy(this.gameObject);
        }
        else
        {
            transform.position = player.transform.position;
        }
    }
}
