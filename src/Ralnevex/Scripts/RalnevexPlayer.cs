using UnityEngine;

// One player of the dunk tank: while another player sits on the chair, it takes a gun, aims it with its pointer and shoots;
// a CPU player aims near the target by itself
public class RalnevexPlayer : MonoBehaviour
{
    public int playerNumber;            // 0..3: the remote and the index of the selected players
    public bool isVictim;
    public bool isHuman;
    public float cpuMinDelay = 1f;      // seconds between two shots of a CPU player
    public float cpuMaxDelay = 3f;
    public float cpuError = 1.5f;       // how far from the target a CPU player may aim
    private RalnevexLaunchProjectile launchProjectile;
    private RalnevexSmoothFollow2D targetMachine;
    private float nextShot;

    void Start()
    {
        GameStateMaster gameMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        isHuman = gameMaster.getSelectedPlayers()[playerNumber].npcPlayer;
        ValidateIsVictim();
    }

    // The victim of the round sits on the chair; the other three take the guns in the order of their numbers
    public void ValidateIsVictim()
    {
        int victim = RalnevexGameState.current.currentPlayerVictim - 1;
        isVictim = playerNumber == victim;
        launchProjectile = null;
        targetMachine = null;
        if (!isVictim)
        {
            launchProjectile = RalnevexGameState.current.ralnevexLaunchProjectile[playerNumber < victim ? playerNumber : playerNumber - 1];
            launchProjectile.ChangeMaterial(playerNumber);
            targetMachine = launchProjectile.GetComponentInChildren(typeof(RalnevexSmoothFollow2D)) as RalnevexSmoothFollow2D;
            if (!isHuman)
            {
                CPUAim();
            }
        }
        nextShot = Time.time + Random.Range(cpuMinDelay, cpuMaxDelay);
    }

    void Update()
    {
        RalnevexGameState ralnevexGS = RalnevexGameState.current;
        if (isHuman || launchProjectile == null || ralnevexGS.gameStateID != GameStateID.PlayingStateID || ralnevexGS.ralnevexPlayerState != RalnevexPlayerState.InitialPlayer)
        {
            return;
        }
        if (Time.time >= nextShot)
        {
            Shoot();
            CPUAim();
            nextShot = Time.time + Random.Range(cpuMinDelay, cpuMaxDelay);
        }
    }

    public void OnWiimoteDownButton(Vector2 pointer)
    {
        if (Aim(pointer))
        {
            Shoot();
        }
    }

    public void OnWiimoteUpButton(Vector2 pointer)
    {
        Aim(pointer);
    }

    public void OnWiimoteDragButton(Vector2 pointer)
    {
        Aim(pointer);
    }

    public void OnWiimoteDrag(Vector2 pointer)
    {
        Aim(pointer);
    }

    // Puts the gun's target where the pointer meets the plane of the target (the pointer counts from the top, as the GUI)
    bool Aim(Vector2 pointer)
    {
        if (!isHuman || launchProjectile == null)
        {
            return false;
        }
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(pointer.x, Screen.height - pointer.y, 0));
        float distance = (RalnevexGameState.current.ralnevexHitTarget.transform.position.z - ray.origin.z) / ray.direction.z;
        AimAt(ray.origin + ray.direction * distance);
        return true;
    }

    void CPUAim()
    {
        AimAt(RalnevexGameState.current.ralnevexHitTarget.transform.position + new Vector3(Random.Range(-cpuError, cpuError), Random.Range(-cpuError, cpuError), 0));
    }

    void AimAt(Vector3 target)
    {
        launchProjectile.UpdateTempTarget(target);
        if (targetMachine != null)
        {
            targetMachine.UpdateTempTarget(target);
        }
    }

    void Shoot()
    {
        launchProjectile.InstatiateNextProjectile(RalnevexGameState.current.buttons[playerNumber].color, this);
    }
}
