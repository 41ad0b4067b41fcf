/*
 * Rolls the die that picks who starts. StartRolling draws the starting player and enters Rolling.
 * Update spins the die at maxSpeed degrees a second for rollingTime seconds, snaps it to that
 * player's face, and then waits waitTime seconds before going back to Idle. Callers poll GetState
 * until it is Idle and then read StartingPlayer.
 */
using UnityEngine;

// The starting dice: rolls once at the start of a cup and stops on the face of the player who begins
[AddComponentMenu("Scripts/Tournament/Tournament Start Dice")]
public class TournamentStartDice : MonoBehaviour {
    public float rollingTime = 2;
    public float waitTime = 1;
    public float maxSpeed = 720;
    private DiceState thisState = DiceState.Idle;
    private byte startingPlayer = 0;
    private float lapse;
    private TournamentAudioContainer audioContainer;

    void Start () {
        audioContainer = FindObjectOfType(typeof(TournamentAudioContainer)) as TournamentAudioContainer;
    }

    void Update () {
        switch(thisState){
            case DiceState.Rolling:
                lapse += Time.deltaTime;
                transform.Rotate(0, maxSpeed * Time.deltaTime, 0);
                // The spin only shows; the snap below sets the final face whatever angle the die
                // reached.
                if(lapse >= rollingTime){
                    // One face for each player, every 90 degrees
                    transform.localRotation = Quaternion.Euler(0, startingPlayer * 90, 0);
                    audioContainer.PlayRouletteStopSound();
                    thisState = DiceState.Waiting;
                    lapse = 0;
                }
                break;
            case DiceState.Waiting:
                lapse += Time.deltaTime;
                if(lapse >= waitTime){
                    thisState = DiceState.Idle;
                }
                break;
        }
    }

    public void StartRolling () {
        // The integer Random.Range leaves out its maximum, so this gives a player from 0 to 3.
        startingPlayer = (byte)Random.Range(0, 4);
        audioContainer.PlayRouletteLoopSound();
        lapse = 0;
        thisState = DiceState.Rolling;
    }

    public DiceState GetState () {
        return thisState;
    }

    public byte StartingPlayer () {
        return startingPlayer;
    }
}
