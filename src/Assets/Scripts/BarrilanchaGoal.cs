/*
 * Counts player barrels entering this trigger and sets the game state's gameOver two seconds after
 * every barrel still on the road has crossed, or when only one remains. The first crossing plays
 * the porFinGameMaster clip. The first three barrels to cross get totalDistanceToGoal values of
 * -3, -2 and -1 in arrival order.
 */
using UnityEngine;

public class BarrilanchaGoal : MonoBehaviour
{
    public BarrilanchaGameState objGameState;
    private int barrelsCrossGoal;
    public int barrelsInRoad = 4;
    private BarrilanchaSound barrilanchaSound;

    void Start()
    {
        barrelsCrossGoal = 0;
        barrilanchaSound = FindObjectOfType(typeof(BarrilanchaSound)) as BarrilanchaSound;
    }

    void Update()
    {
        // barrelsInRoad is lowered in BarrilanchaDeadBox; while this condition holds, GameOver is
        // invoked again on every frame.
        if ((barrelsCrossGoal >= barrelsInRoad)|| barrelsInRoad == 1)
        {
            Invoke("GameOver", 2f);
        }
    }

    void OnTriggerEnter(Collider otherObject)
    {
        if (otherObject.tag == "Player")
        {        
            if (barrelsCrossGoal == 0)
            {
               barrilanchaSound.audioManager.Play(barrilanchaSound.porFinGameMaster, Camera.main.transform);
            }
            barrelsCrossGoal++;

            var objBarrilanchaPlayer = otherObject.GetComponent(typeof (BarrilanchaPlayer)) as BarrilanchaPlayer;
            objBarrilanchaPlayer.goal = true;
            switch (barrelsCrossGoal)
            {
                case 1:
                    objBarrilanchaPlayer.totalDistanceToGoal = -3;
                    break;
                case 2:
                    objBarrilanchaPlayer.totalDistanceToGoal = -2;
                    break;
                case 3:
                    objBarrilanchaPlayer.totalDistanceToGoal = -1;
                    break;
            }
        }
    }

    void GameOver()
    {
        objGameState.gameOver = true;
    }

}
