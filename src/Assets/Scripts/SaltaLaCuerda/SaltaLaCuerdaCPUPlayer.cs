using UnityEngine;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaCPUPlayer")]
public class SaltaLaCuerdaCPUPlayer : MonoBehaviour
{

    private SaltaLaCuerdaPlayer player;
    private SaltaLaCuerdaManager manager;
    private Transform ropeRotator;
    private Vector3 initialRopePosition;
    private float currentRopeDistance;
    private Vector3 currentRopePosition;
    private float maxRopeDistance;
    private float currentSide;
    private int count;
    private float safeJump = 2.5f;
    public float minDistanceToReaction = 2.5f;
    public float maxDistanceToReaction = 2.8f;
    private bool launchGame = true;

}
