using UnityEngine;

/// <summary>
/// Un barril de la carrera: cuanto le falta para la meta, si ya cruzo (goal) o si salio del rio (isOut).
/// </summary>
public class BarrilanchaPlayer : MonoBehaviour
{
    public int thisPlayer;                  // 0..3, el control del jugador
    public bool goal;
    public bool isOut;
    public float totalDistanceToGoal;       // la meta da -3, -2, -1 a los tres primeros
    public Transform animationControl;      // el modelo del barril que rueda
    public BarrilanchaMoveController objBarrilanchaMoveController;

    void Awake()
    {
        objBarrilanchaMoveController = GetComponent(typeof(BarrilanchaMoveController)) as BarrilanchaMoveController;
        animationControl = (GetComponentInChildren(typeof(Animation)) as Animation).transform;
    }

    void Update()
    {
        if (!goal && !isOut)
        {
            totalDistanceToGoal = objBarrilanchaMoveController.DistanceToGoal();
        }
    }

    public void ToMute()
    {
        foreach (AudioSource source in GetComponentsInChildren(typeof(AudioSource)))
        {
            source.Stop();
        }
    }
}
