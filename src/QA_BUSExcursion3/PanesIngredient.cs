using UnityEngine;

/// <summary>
/// Holds state only and has no logic of its own. Other scripts or the inspector set these fields.
/// </summary>
public class PanesIngredient : MonoBehaviour {

    // VERIFICAN SI EL INGREDIENTE ESTA SOLO, EN LA MANO O YA FUE COLOCADO
    public bool onHand, onBread;

    // VERIFICA QUE HAY QUE HACER CON EL INGREDIENTE CUANDO LO TIRE, VERIFICA EL HOLD SI ESTA DISPONIBLE O NO
    public bool usable;

    // ESTABLECE SI ES EL INGREDIENTE 0 1 2 3 4 5
    public int ID;

    // INFORMA EL NUMERO DE JUGADOR QUE AGARRO EL INGREDIENTE
    public int playerNumber = 5; // 5 ES NINGUNO
}
