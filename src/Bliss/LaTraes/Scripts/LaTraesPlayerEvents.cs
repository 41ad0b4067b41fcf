using UnityEngine;

public partial class LaTraesPlayer : MonoBehaviour
{
    /// <summary>
    /// Distancia al centro del patio a la que la pared empuja tanto como los otros jugadores
    /// </summary>
    float wallDistance = 10f;

    /// <summary>
    /// Las paredes empujan hacia el centro del patio a quien huye: mas fuerte mientras mas lejos esta
    /// </summary>
    void WallEffect()
    {
        wallEffect = new Vector2(-transform.position.x, -transform.position.z) / wallDistance;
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
