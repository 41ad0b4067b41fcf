/*
 * Moves a CharacterController camera rig along 46 waypoints named PathCam/Point1 to
 * PathCam/Point46, which Start finds and stores at indices 0 to 45. Start also sets the child
 * BarrilanchaLookAtBarrel's angle to -10, and that script eases its pitch toward this value.
 * Update calls PathMove every frame.
 */
using UnityEngine;


[RequireComponent(typeof(CharacterController))]
public partial class BarrilanchaCameraMove : MonoBehaviour
{
    public int currentPointPath = 0;
    public GameObject[] pointsPathCamera;
    private CharacterController controller;
    private Vector3 moveDirection = Vector3.zero;
    public float speedCamera = 10f;
    private BarrilanchaLookAtBarrel cam;


    void Start()
    {
        pointsPathCamera = new GameObject[46];
        for (int i = 1; i <= pointsPathCamera.Length; i++)
        {
            pointsPathCamera[i - 1] = GameObject.Find("PathCam/Point" + i);
        }
        controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
        currentPointPath = 0;

        cam = GetComponentInChildren(typeof (BarrilanchaLookAtBarrel)) as BarrilanchaLookAtBarrel;
        cam.angle = -10;
    }
    void Update()
    {
        if (Time.deltaTime >= 0)
        {
            PathMove();
        }
    }
}
