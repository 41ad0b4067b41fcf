using UnityEngine;

/// <summary>
/// Mueve el barril rio abajo por el camino del rio: el humano lo dirige de lado con la cruceta, el CPU sigue el camino.
/// idleHuman / idlePath en true lo dejan quieto.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class BarrilanchaMoveController : MonoBehaviour
{
    public BarrilanchaEnumMove currentMoveType;
    public bool idleHuman = true;
    public bool idlePath = true;
    public Transform[] pathPoints;          // el camino del rio; el ultimo punto queda pasando la meta
    public int currentPoint = 1;
    public float speed = 8f;                // rio abajo
    public float steerSpeed = 4f;           // de lado, el humano

    private CharacterController controller;
    private BarrilanchaPlayer barrilanchaPlayer;
    private Vector3 offset;                 // el CPU va a esta distancia del camino
    private float pathSpeed;

    void Start()
    {
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        barrilanchaPlayer = GetComponent(typeof(BarrilanchaPlayer)) as BarrilanchaPlayer;
        offset = transform.position - pathPoints[0].position;
        pathSpeed = speed * Random.Range(0.9f, 1.1f);
    }

    void Update()
    {
        if (Time.deltaTime <= 0 || currentPoint >= pathPoints.Length)
        {
            return;
        }
        if (currentMoveType == BarrilanchaEnumMove.humanType ? idleHuman : idlePath)
        {
            return;
        }
        var flow = (pathPoints[currentPoint].position - pathPoints[currentPoint - 1].position).normalized;
        var target = pathPoints[currentPoint].position;
        Vector3 motion;
        if (currentMoveType == BarrilanchaEnumMove.humanType)
        {
            var remote = WiiInput.GetControllerState(barrilanchaPlayer.thisPlayer);
            var side = 0f;
            if (remote.GetButton(WiiButton.Left)) side = -1f;
            if (remote.GetButton(WiiButton.Right)) side = 1f;
            motion = flow * speed + Vector3.Cross(Vector3.up, flow) * side * steerSpeed;
        }
        else
        {
            target += offset;
            motion = (target - transform.position).normalized * pathSpeed;
        }
        motion.y = 0;
        controller.Move(motion * Time.deltaTime);
        if (!barrilanchaPlayer.animationControl.animation.isPlaying)
        {
            barrilanchaPlayer.animationControl.animation.Play();
        }
        if (Vector3.Dot(target - transform.position, flow) <= 0)
        {
            currentPoint++;
        }
    }

    // Lo que le falta por el camino hasta su ultimo punto.
    public float DistanceToGoal()
    {
        if (currentPoint >= pathPoints.Length)
        {
            return 0;
        }
        var distance = Vector3.Distance(transform.position, pathPoints[currentPoint].position);
        for (var i = currentPoint; i + 1 < pathPoints.Length; i++)
        {
            distance += Vector3.Distance(pathPoints[i].position, pathPoints[i + 1].position);
        }
        return distance;
    }
}
