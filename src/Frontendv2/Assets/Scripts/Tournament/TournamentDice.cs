using UnityEngine;

// Add TournamentDice as a component accessible through the Add Component menu.
// The script will be in the "Scripts/Tournament" submenu.
[AddComponentMenu("Scripts/Tournament/Tournament Dice")]
public class TournamentDice : MonoBehaviour
{
    // Face position of each dice value, in steps of 30 degrees
    private byte[] diceSizes = new byte[] { 2, 11, 1, 7, 0, 8, 10, 3, 5, 9, 4, 6 };
    public DiceState thisState = DiceState.Idle;
    private DiceState nextState = DiceState.Idle;

    // Throw result
    public int playerThrow = -1;
    public AudioClip[] diceSounds; // General sounds made by the dice
    private AudioManager audioManager;
    private AudioSource loopSound; // Sound of the dice rolling

    // Rotation control
    private int targetRotation;
    private float lapse;
    public float maxSpeed = 360;
    private float waitTime;
    private Vector3 startingPosition;
    private Vector3 finishPosition;
    private float finalRotation;
    private float speedReduction;
    private float rotationLeft;

    // Code that runs at the start of the scene, unlike Awake, this only runs if the script instance is enabled, it can also be manually enabled using a check-box in the editor
    void Start()
    {
        // Overrides any value set in the inspector.
        maxSpeed = 360;
        // Accessing singletons
        audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
    }

    void Update()
    {
        // Check which state the dice is in
        switch (thisState)
        {
            // Entering the roulette, moving to a readable angle
            case DiceState.Entering:
                // Movement through linear interpolation
                transform.parent.position = Vector3.Lerp(startingPosition, finishPosition, lapse / 0.5f);
                lapse += Time.deltaTime;
                if (lapse >= 0.5f)
                {
                    thisState = DiceState.Idle;
                    lapse = 0;
                }
                break;

            // Stopping the dice roll
            case DiceState.Stopping:
                lapse += Time.deltaTime;

                // Rotation overtime
                rotationLeft += Time.deltaTime * 60;
                // Use euler angles to prevent issues with rotation and gimbal lock
                transform.localRotation = Quaternion.Euler(transform.rotation.x, rotationLeft, transform.rotation.z);

                // Check if the dice got in the right position
                if (rotationLeft >= targetRotation)
                {
                    // Wait a second after stopping
                    waitTime = 1;
                    // The exit lerp starts where the entry ended and rises 1 unit.
                    startingPosition = finishPosition;
                    // Move a bit up
                    finishPosition.y += 1;

                    // Insure the final rotation is always exactly the face of the thrown value
                    transform.localRotation =
                        Quaternion.Euler(transform.rotation.x, diceSizes[playerThrow] * 30, transform.rotation.z);

                    // Wait, then jump to exiting state
                    nextState = DiceState.Exiting;
                    // Waiting holds for waitTime, then switches to nextState.
                    thisState = DiceState.Waiting;
                    lapse = 0;
                }
                break;

            // Rolling around the roulette
            case DiceState.Rolling:
                // Time.timeScale of 0 means the game is paused, so the rolling loop is silenced
                // until time resumes.
                if (Time.timeScale == 0)
                    loopSound.Stop();
                // If the sound is paused, continue to play
                else if (loopSound && !loopSound.isPlaying)
                    loopSound.Play();

                // Halved so lapse reaches 1 after 2 seconds.
                lapse += Time.deltaTime / 2;
                if (lapse >= 1) // Rolling lasts for 2 seconds
                {
                    lapse = 0;

                    // Stop the sound of the dice
                    if (loopSound != null) Destroy(loopSound.gameObject);
                    // Play the sound of the dice hitting the end
                    audioManager.Play(diceSounds[2], Camera.main.transform);

                    // Rotate to the correct position because of float inaccuracy 
                    rotationLeft = diceSizes[playerThrow] * 30 - 90;
                    // rotationLeft now sits 90 degrees short of targetRotation, so Stopping turns
                    // the last 90 degrees at 60 degrees per second, about 1.5 seconds.
                    transform.localRotation = Quaternion.Euler(transform.rotation.x, rotationLeft, transform.rotation.z);

                    // Jump to stopping state
                    nextState = DiceState.Exiting;
                    thisState = DiceState.Stopping;
                }
                else
                {
                    // Rotate around the Y axis
                    transform.Rotate(0, (maxSpeed + finalRotation) * Time.deltaTime, 0);
                }
                break;

            // Moving out of the roulette
            case DiceState.Exiting:
                // Movement through linear interpolation
                transform.parent.position = Vector3.Lerp(startingPosition, finishPosition, lapse / 0.5f);
                lapse += Time.deltaTime;
                if (lapse >= 0.5f)
                {
                    // Move the dice out of sight
                    transform.parent.position = new Vector3(0, -10, 0);
                    thisState = DiceState.Idle;
                    lapse = 0;
                }
                break;

            // Waiting stage
            case DiceState.Waiting:
                // Change into next state
                if (lapse >= waitTime)
                {
                    thisState = nextState;
                    lapse = 0;
                }
                // Incremented after the check, so Waiting always lasts at least one frame.
                lapse += Time.deltaTime;
                break;
        }
    }

    // This function is called when the dice is thrown
    public void GetDiceThrown(byte newValue)
    {
        // Must be below diceSizes.Length (12), because it indexes diceSizes here and in later
        // states.
        playerThrow = newValue;
        // Change the state to rolling
        thisState = DiceState.Rolling;
        // Sound of the dice being rolled, store it to be able to control it
        loopSound = audioManager.PlayAndLoopMusic(diceSounds[1], Camera.main.transform);

        rotationLeft = 0;
        // Make sure it has the exact same end rotation (sizes of angles do not match), the rotation start no matter the starting point, but the keep the same feel consistently
        finalRotation = (360 - transform.rotation.eulerAngles.y) + (diceSizes[playerThrow] * 30) + 10;
        // Only reached by Stopping, which starts counting from the value Rolling sets when the
        // roll ends.
        targetRotation = diceSizes[playerThrow] * 30;
    }

    // End the roulette event
    public void UptadeTypeAndNumPlayer()
    {
        // Every timed state ends once lapse reaches 1 or less (Rolling 1, Waiting 1, Entering and
        // Exiting 0.5), so the current state finishes on the next Update.
        lapse = 1;
    }

    // Clear the sounds made by the dice
    public void DestroyDiceSound()
    {
        if (loopSound)
        {
            loopSound.Stop();
            // Removes only the AudioSource component, while the Rolling case destroys its whole
            // GameObject.
            Destroy(loopSound);
        }
    }

    // Enter the roulette
    public void EnterRoulette()
    {
        // Play entering sound
        audioManager.Play(diceSounds[0], Camera.main.transform);
        // Position the dice in front of the camera
        transform.parent.position = Camera.mainCamera.transform.position;
        // Translate is relative to the parent's own axes, so the offset follows its orientation.
        transform.parent.Translate(-1.1f, 0.08f, -1.7f);
        finishPosition = transform.parent.position;
        // Set the positions to lerp (Starting position is a bit lower to give the appearance of coming out of the ground)
        transform.parent.position = Camera.mainCamera.transform.position;
        // Same offset as finishPosition except y, so the dice rises 0.18 units while entering.
        transform.parent.Translate(-1.1f, -0.1f, -1.7f);
        startingPosition = transform.parent.position;
        // Position the dice in the correct place for reading
        thisState = DiceState.Entering;
    }

    // Return whether the dice is idle
    public bool IdleRoulette()
    {
        return thisState == DiceState.Idle;
    }

    // Get the value of the dice through the size/value
    public byte GetDiceValue(byte distance)
    {
        // If nothing matches, 0 is returned, the same as a match at index 0.
        byte aux = 0;
        for (byte i = 0; i < diceSizes.Length; i++)
        {
            if (diceSizes[i] == distance)
            {
                aux = i;
                break;
            }
        }
        return aux;
    }
}
