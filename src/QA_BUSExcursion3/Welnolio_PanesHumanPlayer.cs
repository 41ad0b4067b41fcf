using UnityEngine;

public class PanesHumanPlayer : MonoBehaviour {

    // ALMACENAMIENTO DEL MANDO
    private WiiRemote playerRemote;

    // ALMACENAMIENTO DEL SCRIPT A USAR
    private PanesPlayer playerScript;

    // PARA CONTROL DE AGARRADO DE INGREDIENTES
    private bool holdingIngredient;

    public int playerNumber;

    void Start()
    {
        playerScript = this.GetComponent(typeof(PanesPlayer)) as PanesPlayer;    
    }

	/// <summary>
	/// Either A or B grabs an ingredient. Release waits until both buttons are up.
	/// </summary>
	void Update ()
    {
        if (!playerScript.activated)
        {
            // Clears the hold flag whenever the player is deactivated, so each round starts
            // empty-handed.
            holdingIngredient = false;
        }

        if (Time.timeScale != 0)
        {
            // ASIGNA EL CONTROL DEL MANDO SEGUN EL JUGADOR QUE SE HAYA CONFIGURADO
            playerRemote = WiiInput.GetControllerState((uint)playerNumber);


            if (!holdingIngredient)
            {
                // SI NO TIENE NADA AGARRADO ENTONCES CHECA SI BOTON GRANDE O BOTON CHICO PARA AGARRAR INGREDIENTE
                if (playerRemote.GetButtonDown(WiiButton.B) || playerRemote.GetButtonDown(WiiButton.A))
                {
                    // The flag becomes true only if DoHoldIngredient reports that something was
                    // grabbed.
                    holdingIngredient = playerScript.DoHoldIngredient();

                    // EN CASO DE QUE HAYA AGARRADO, ENTONCES LE DA UN LIGERO RUMBLE
                    if (holdingIngredient)
                    {
                        playerScript.commonRemote.DoWiimoteRumble(playerNumber, 0.1f);
                    }
                }
            }

            // EN CASO DE QUE ESTE AGARRANDO UN INGREDIENTE, ESPERA A QUE SUELTEN EL BOTON PARA SOLTAR EL INGREDIENTE QUE TIENE
            if (holdingIngredient && !playerRemote.GetButton(WiiButton.B) && !playerRemote.GetButton(WiiButton.A))
            {
                // The release result becomes the new hold state.
                holdingIngredient = playerScript.DoReleaseIngredient();
            }
        }
    }
}
