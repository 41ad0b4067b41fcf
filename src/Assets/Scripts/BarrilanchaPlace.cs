using UnityEngine;

/// <summary>
/// Los lugares de la carrera (1..4) por totalDistanceToGoal, el menor primero: la meta da -3, -2, -1 a los que cruzan.
/// </summary>
public class BarrilanchaPlace : MonoBehaviour
{
    public int[] place = new int[]{1,1,1,1};
    private BarrilanchaPlayer[] barrels;

    void Start()
    {
        barrels = new BarrilanchaPlayer[4];
        foreach (BarrilanchaPlayer barrel in FindObjectsOfType(typeof(BarrilanchaPlayer)))
        {
            barrels[barrel.thisPlayer] = barrel;
        }
    }

    void Update()
    {
        for (var i = 0; i < 4; i++)
        {
            place[i] = 1;
            for (var j = 0; j < 4; j++)
            {
                if (barrels[j].totalDistanceToGoal < barrels[i].totalDistanceToGoal || (barrels[j].totalDistanceToGoal == barrels[i].totalDistanceToGoal && j < i))
                {
                    place[i]++;
                }
            }
        }
    }
}
