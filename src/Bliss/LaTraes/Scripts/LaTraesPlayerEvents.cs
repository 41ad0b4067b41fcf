using UnityEngine;

public partial class LaTraesPlayer : MonoBehaviour
{
    /// <summary>
    /// Distancia a la pared ("Wall") desde la que esta empuja; junto a ella empuja tanto como los otros jugadores
    /// </summary>
    float wallDistance = 10f;

    /// <summary>
    /// La pared hacia la que huye empuja a quien huye: mas fuerte mientras mas cerca esta
    /// </summary>
    void WallEffect()
    {
        RaycastHit hit;
        wallEffect = Vector2.zero;
        if (Physics.Raycast(transform.position + Vector3.up, fleeVector, out hit, wallDistance) && hit.collider.name == "Wall")
            wallEffect = new Vector2(hit.normal.x, hit.normal.z) * (1f - hit.distance / wallDistance);
        fleeVector += new Vector3(wallEffect.x, 0f, wallEffect.y);
        fleeVector.Normalize();
    }

    /// <summary>
    /// Comienza el juego: cada jugador elige su control (humano o IA)
    /// </summary>
    void OnActionComplete()
    {
        state = LTPlayerStates.SelectInput;
        CanMove = true;
    }

    /// <summary>
    /// Comienza el tiempo de peligro
    /// </summary>
    void OnChangePhase()
    {
        dangerTime = true;
    }

    /// <summary>
    /// Se acabo el tiempo
    /// </summary>
    void OnGameOver()
    {
        state = LTPlayerStates.Finish;
    }
}
