using UnityEngine;

// The toy of a character on the board: its two pieces (shown when a piece is won) and the confetti of a whole toy
[AddComponentMenu("Scripts/Tournament/Tournament Toy")]
public class TournamentToy : MonoBehaviour {
    /// <summary>
    /// Two piece objects by default; the Inspector can change the length.
    /// </summary>
    public GameObject[] toyPieces = new GameObject[2];
    public TitleScreenParticles myConfetti;
}
