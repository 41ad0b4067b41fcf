/*
 * Moves a pawn after a throw: NewThrow stores the step count and starts Walk, which glides the
 * pawn to each next square over stepTime seconds. Walk keeps the character model and the camera in
 * step, and it holds at square 0 until the manager's lap medal has been shown. PlayerIdle is false
 * from NewThrow until the walk ends. Walk and DoCry read the manager that Start finds, so they
 * need Start to have run first.
 */
using UnityEngine;
using System.Collections;

// A pawn of the board: the character it stands for, its square, its walk square by square after a throw and its voice
[AddComponentMenu("Scripts/Tournament/Tournament Player")]
public class TournamentPlayer : MonoBehaviour {
    public enum Characters { Chavo, Quico, Nhonho, Popis }

    public Characters character;
    public int currentSquare = 0;
    public byte playerNumber;
    public TournamentCharacterController characterObject;
    public float stepTime = 0.3f;
    [HideInInspector]
    public int squaresGet = 0; // Squares left to walk
    [HideInInspector]
    public bool finishCry = false;

    private bool walking = false;
    private AudioSource cry;
    private TournamentGameManager manager;

    void Start () {
        manager = FindObjectOfType(typeof(TournamentGameManager)) as TournamentGameManager;
    }

    void Update () {
        if(finishCry){
            finishCry = false;
            if(cry != null) cry.Stop();
        }
    }

    public bool PlayerIdle () {
        return !walking;
    }

    public void NewThrow (byte steps) {
        squaresGet = steps;
        walking = true;
        StartCoroutine(Walk());
    }

    IEnumerator Walk () {
        characterObject.SetCurrentAnimation("Run");
        while(squaresGet > 0){
            // With 20 entries in gameSquares, a pawn on square 19 moves to (19 + 1) % 20 = 0, and
            // that counts as a lap below.
            int nextSquare = (currentSquare + 1) % manager.gameSquares.Length;
            manager.cameraControl.NewSquares((byte)(currentSquare + 1));
            Vector3 from = transform.position;
            Vector3 to = manager.gameSquares[nextSquare].position;
            float lapse = 0;
            while(lapse < stepTime){
                lapse += Time.deltaTime;
                // On the last frame lapse / stepTime can pass 1, but Vector3.Lerp clamps it, so
                // the pawn lands exactly on the square.
                transform.position = Vector3.Lerp(from, to, lapse / stepTime);
                characterObject.setPosition(transform.position);
                yield return null;
            }
            currentSquare = nextSquare;
            squaresGet--;
            // Passing the start completes a lap
            if(currentSquare == 0){
                characterObject.SetCurrentAnimation("IdleWait");
                manager.GetBoardTurnMedal(playerNumber);
                while(!manager.ShowTurnMedalFinish()) yield return null;
                if(squaresGet > 0) characterObject.SetCurrentAnimation("Run");
            }
        }
        characterObject.SetCurrentAnimation("IdleWait");
        // Only the model moves to this player's attach point; the pawn's own transform stays on
        // the square's centre, where the next walk starts.
        characterObject.transform.position = SetPositionInSquare(transform.position);
        manager.cameraControl.FinishMovement(characterObject.transform.position);
        walking = false;
    }

    // 1 happy, 2 sad, 3 ready
    public void DoCry (int kind) {
        // Any kind other than 1 or 2 picks the ready voices. Each array is indexed in the order of
        // the Characters enum, so it needs a clip for each of the four characters.
        AudioClip[] voices = kind == 1 ? manager.audioContainer.win : (kind == 2 ? manager.audioContainer.lose : manager.audioContainer.ready);
        cry = manager.audioManager.Play(voices[(int)character], transform);
    }

    public void FixCharaPosition () {
        characterObject.setPosition(transform.position);
    }

    public void SetSquare (byte square) {
        currentSquare = square;
    }

    // The player's own place on the square, so that pawns on one square do not overlap
    public Vector3 SetPositionInSquare (Vector3 target) {
        // For player 2 on square 5, the name searched is
        // "AttachPoints/casillasTop5_AttachPoint02".
        Vector3 place = GameObject.Find("AttachPoints/casillasTop" + currentSquare + "_AttachPoint0" + playerNumber).transform.position;
        return new Vector3(place.x, target.y, place.z);
    }
}
