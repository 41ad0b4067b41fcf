/*
 * Turns this object 180 degrees about Y, then spawns the Player prefab as a child at its local
 * origin with no local rotation, so it takes on the parent's facing.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
    public GameObject Player;

    void Awake()
    {
        transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

        GameObject thePlayer = Instantiate(Player) as GameObject;
        thePlayer.transform.parent = this.gameObject.transform;
        thePlayer.transform.localPosition = new Vector3();
        thePlayer.transform.localRotation = Quaternion.identity;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
