/*
 * Controls one character in a game built around a shared LaTraesVengala, whose Player transform
 * marks the current holder. Humans steer by keyboard or Wii controller; AI characters choose
 * targets through follow, chase and flee states. UseVengala moves the holder role between
 * characters and pushes the loser into PushFront for HitTime seconds. Immunity and sticky effects
 * change MoveController.runTopSpeed and expire on timers. Characters are told apart everywhere by
 * GameObject name, so names must be unique.
 */
using UnityEngine;

public partial class LaTraesPlayer : MonoBehaviour
{
    /// <summary>
    /// Read at SelectInput: Human switches to Moving with direction targeting, AI switches to
    /// AIFollow1 with point targeting.
    /// </summary>
    public LTControllerType ControllerType = LTControllerType.AI;
    [HideInInspector]
    public LTPlayerStates state = LTPlayerStates.Idle;
    public int playerNumber;
    /// <summary>
    /// Usado para cualquier propósito
    /// </summary>
    int buttonInteraction1;
    /// <summary>
    /// Includes this character; loops skip it by comparing names.
    /// </summary>
    LaTraesPlayer[] players;
    LaTraesVengala Bengala;
    MoveController MC;
    /// <summary>
    /// Distance below which UseVengala takes or passes the holder role.
    /// </summary>
    float minDist = 1.3f;
    /// <summary>
    /// Scratch value for the nearest-player search in AIChace, reset to 1000 before each scan.
    /// </summary>
    float maxDist;
    public Vector3 movementDirection = Vector3.zero;
    /// <summary>
    /// Time spent in PushFront; the attacker resets it to 0 when it pushes.
    /// </summary>
    float deltaHitTime;
    /// <summary>
    /// Starts above AISeekTime so the first AI update picks a target at once instead of waiting.
    /// </summary>
    float deltaSeek = 1000f;
    /// <summary>
    /// Inmune a otros jugadores
    /// </summary>
    [HideInInspector]
    public float inmuneTime = 1f;
    /// <summary>
    /// Inmune a otros jugadores
    /// </summary>
    [HideInInspector]
    public bool inmunity;
    /// <summary>
    /// Porcentaje a darle a la velocidad del jugador cuando tiene
    /// la Vengala (un 20 porciento por ejemplo)
    /// </summary>
    [HideInInspector]
    public float sprintFactor = 1.2f;
    [HideInInspector]
    public float AISeekTime = 0.5f;
    [HideInInspector]
    public float HitTime = 0.6f;
    bool isSticky;
    float stickyTime;
    [HideInInspector]
    public bool CanMove;
    [HideInInspector]
    public bool dangerTime;
    LaTraesGameState gameState;
    Vector3 fleeVector;
    Vector2 wallEffect;
    /// <summary>
    /// Estas variables se usan para los Wii remote (para que la Wii no resetee todo al comenzar el siguiente nivel)
    /// </summary>
    bool EnabledWiiControl;
    /// <summary>
    /// Run speed captured in Start and restored when a sticky effect ends.
    /// </summary>
    float normalRun;
    float maxStickyTime;
    public WiiRemote remote;
    // Use this for initialization
    void Start()
    {
        // Looked up by this object's name, so a duplicate name could return another character's
        // controller.
        MC = GameObject.Find(this.name).GetComponentInChildren(typeof(MoveController)) as MoveController;
        players = FindObjectsOfType(typeof(LaTraesPlayer)) as LaTraesPlayer[];
        Bengala = FindObjectOfType(typeof(LaTraesVengala)) as LaTraesVengala;
        MC.targetDirection = Vector3.zero;
        gameState = GameObject.Find("GameState").GetComponent(typeof(LaTraesGameState)) as LaTraesGameState;
        // Needs Bengala, which is found above, to choose the idle sequence.
        ToIdle();
        EnabledWiiControl = gameState.enableWiiControl;
        normalRun = MC.runTopSpeed;
    }
    void Update()
    {
        if (isSticky)
        {
            // After maxStickyTime seconds the speed is set back to the Start value, not to a value
            // derived from the current speed.
            stickyTime += Time.deltaTime;
            if (stickyTime > maxStickyTime)
            {
                MC.runTopSpeed = normalRun;
                isSticky = false;
                stickyTime = 0f;
            }
        }
        if (CanMove && ControllerType == LTControllerType.AI)
        {
            UseVengala();
        }
        switch (state)
        {
            // A dispatch state left within a single frame; PushFront also returns here to restore
            // input.
            case LTPlayerStates.SelectInput:
                if (ControllerType == LTControllerType.Human)
                {
                    MC.targetMode = TargetMode.TargetDirection; 
                    state = LTPlayerStates.Moving;
                }
                else
                {
                    MC.targetMode = TargetMode.TargetPoint;  
                    state = LTPlayerStates.AIFollow1;
                    ToRun();
                }
                break;
            case LTPlayerStates.Moving:
                movementDirection = Vector3.zero;
                // Keyboard fallback: player 0 uses WASD and Space, player 1 uses the arrows and
                // Home, and any other number gets no input and idles. The first key of each pair
                // wins when both are held.
                if (!EnabledWiiControl)
                {
                    switch (playerNumber)
                    {
                        case 0:
                            movementDirection.z = Input.GetKey(KeyCode.W) ? 1 : Input.GetKey(KeyCode.S) ? -1 : 0;
                            movementDirection.x = Input.GetKey(KeyCode.D) ? 1 : Input.GetKey(KeyCode.A) ? -1 : 0;
                            buttonInteraction1 = Input.GetKeyDown(KeyCode.Space) ? 1 : Input.GetKeyUp(KeyCode.Space) ? -1 : 0;
                            break;
                        case 1:
                            movementDirection.z = Input.GetKey(KeyCode.UpArrow) ? 1 : Input.GetKey(KeyCode.DownArrow) ? -1 : 0;
                            movementDirection.x = Input.GetKey(KeyCode.RightArrow) ? 1 : Input.GetKey(KeyCode.LeftArrow) ? -1 : 0;
                            buttonInteraction1 = Input.GetKeyDown(KeyCode.Home) ? 1 : Input.GetKeyUp(KeyCode.Home) ? -1 : 0;
                            break;
                    }
                }
                else
                {
                    remote = WiiInput.GetControllerState((uint)this.playerNumber);
                    int velocity = 1;
                    movementDirection = Vector3.zero;
                    float sensibility = 0.5f;
                    // On a guitar controller the frets or the nunchuk stick past ±0.5 set each
                    // axis.
                    if (remote.deviceType == WiiDevType.GUITAR_CONTROLLER)
                    {
                        movementDirection.x = ((remote.GetButton(WiiButton.GUITAR_FRET_BLUE) || remote.nunchuk.stick.x > sensibility) ? velocity : ((remote.GetButton(WiiButton.GUITAR_FRET_YELLOW) || remote.nunchuk.stick.x < -sensibility) ? -velocity : 0));
                        movementDirection.z = ((remote.GetButton(WiiButton.GUITAR_FRET_RED) || remote.nunchuk.stick.y > sensibility) ? velocity : ((remote.GetButton(WiiButton.GUITAR_FRET_GREEN) || remote.nunchuk.stick.y < -sensibility) ? -velocity : 0));
                    }
                    else
                    {
                        // On a standard remote the d-pad axes are swapped: UP/DOWN drive x and
                        // LEFT/RIGHT drive z.
                        movementDirection.x = remote.GetButton(WiiButton.UP) ? -velocity : remote.GetButton(WiiButton.DOWN) ? velocity : 0;
                        movementDirection.z = remote.GetButton(WiiButton.LEFT) ? -velocity : remote.GetButton(WiiButton.RIGHT) ? velocity : 0;
                    }
                    // A press of A, B or UP_GUITAR on this frame gives 1; a release of any of them
                    // gives -1.
                    buttonInteraction1 = remote.GetButtonDown(WiiButton.A) || remote.GetButtonDown(WiiButton.B) || remote.GetButtonDown(WiiButton.UP_GUITAR) ? 1 : (remote.GetButtonUp(WiiButton.A) || remote.GetButtonUp(WiiButton.B) || remote.GetButtonUp(WiiButton.UP_GUITAR)) ? -1 : 0;
                }
                if (buttonInteraction1 == 1)
                {
                    UseVengala();
                }
                // Axes are each -1, 0 or 1 and are not normalized, so a diagonal has magnitude
                // about 1.41.
                if (movementDirection.magnitude > 0f)
                {
                    MC.currentMovementType = MovementType.Running;
                    MC.TargetDirection = movementDirection;
                    ToRun();
                }
                else
                {
                    MC.currentMovementType = MovementType.Idle;
                    MC.TargetDirection = Vector3.zero;
                    ToIdle();
                }
                break;
            case LTPlayerStates.Waiting:
                // An AI character resumes fleeing when the holder comes within 5 units, while
                // AIFlee2 stops only beyond 8, so the gap keeps it from switching back and forth.
                if (Vector3.Distance(transform.position, Bengala.Player.position) < (5f))
                {
                    state = LTPlayerStates.AIFlee2;
                    ToRun();
                }
                break;
            case LTPlayerStates.AIFollow1:
                // The next state is chosen first, but the retarget below still runs on this frame.
                state = dangerTime ? LTPlayerStates.AIChace : Bengala.Player.name == this.name? LTPlayerStates.AIFlee : LTPlayerStates.AIFollow1;
                deltaSeek += Time.deltaTime;
                if (deltaSeek > AISeekTime)
                {
                    MC.TargetPoint = Bengala.Player.position;
                    deltaSeek = 0f;
                }
                break;
            // The holder during dangerTime heads for the nearest other character, rechecked every
            // AISeekTime.
            case LTPlayerStates.AIChace:
                if (this.name != Bengala.Player.name)
                {
                    state = LTPlayerStates.AIFlee2;
                }
                else
                {
                    deltaSeek += Time.deltaTime;
                    if (deltaSeek > AISeekTime)
                    {
                        maxDist = 1000f;
                        foreach (LaTraesPlayer player in players)
                        {
                            if (player.name != this.name)
                            {
                                float dist = Vector3.Distance(transform.position, player.transform.position);
                                // Only players closer than 1000 units can become the target.
                                if (dist < maxDist)
                                {
                                    MC.TargetPoint = player.transform.position;
                                    maxDist = dist;
                                }
                            }
                        }
                        deltaSeek = 0f;
                    }
                }
                break;
            // The holder flees while not in dangerTime; losing the role sends it back to
            // AIFollow1.
            case LTPlayerStates.AIFlee:
                if (this.name != Bengala.Player.name)
                {
                    state = LTPlayerStates.AIFollow1;
                }
                else if (dangerTime)
                {
                    state = LTPlayerStates.AIChace;
                }
                else
                {
                    deltaSeek += Time.deltaTime;
                    if (deltaSeek > AISeekTime)
                    {
                        Vector3 position = transform.position;
                        fleeVector = Vector3.zero;
                        foreach (LaTraesPlayer player in players)
                        {
                            if (player.name != this.name)
                            {
                                Vector3 otherPos = player.transform.position;
                                float dist = Vector3.Distance(position, otherPos);
                                // (p - o) / d² has length 1/d, so nearer players push harder:
                                // players 2 and 4 units away add 0.5 and 0.25.
                                Vector3 vecFac = (position - otherPos) / Mathf.Pow(dist, 2);
                                fleeVector += vecFac;
                            }
                        }
                        fleeVector.Normalize();
                        WallEffect();
                        // The unit flee direction scaled by 100 becomes a far target point along
                        // that direction, measured from the world origin.
                        MC.TargetPoint = (fleeVector ) * 100;
                        state = LTPlayerStates.AIFlee;
                        deltaSeek = 0f;
                    }
                }
                break;
            // A non-holder keeps running 10 units directly away from the holder; past 8 units it
            // stops and waits.
            case LTPlayerStates.AIFlee2:
                if (this.name == Bengala.Player.name)
                {
                    state = LTPlayerStates.AIChace;
                }
                else if (Vector3.Distance(transform.position, Bengala.Player.position) > 8f)
                {
                    MC.targetPoint = transform.position;
                    ToIdle();
                    state = LTPlayerStates.Waiting;
                    MC.TargetPoint = transform.position; 
                }
                else
                {
                    deltaSeek += Time.deltaTime;
                    if (deltaSeek > AISeekTime)
                    {
                        Vector3 awayVector = (transform.position - Bengala.Player.position);
                        awayVector.Normalize();
                        WallEffect();
                        MC.TargetPoint = transform.position + (awayVector) * 10;
                        deltaSeek = 0f;
                    }
                }
                break;
            // Pins the character by targeting its own position each frame until HitTime passes.
            case LTPlayerStates.PushFront:
                MC.currentMovementType = MovementType.Running;
                MC.TargetPoint = transform.position;
                MC.targetDirection = Vector3.zero;
                deltaHitTime += Time.deltaTime;
                if (deltaHitTime > HitTime)
                {
                    ToRun();
                    state = LTPlayerStates.SelectInput;
                    CanMove = true;
                }
                break;
            // Set from outside this class; the character holds the idle-wait animation.
            case LTPlayerStates.Finish:
                PlayAnimation(this.name, "IdleWait");
                MC.currentMovementType = MovementType.Idle;
                break;
        }
    }

    /// <summary>
    /// Use La Vengala
    /// </summary>
    void UseVengala()
    {
        // Normal mode: a non-holder within minDist takes the role from the holder.
        if (!dangerTime)
        {
            if (Vector3.Distance(transform.position, Bengala.Player.position) < minDist && Bengala.Player.name != this.name)
            {
                // A holder named "Nun" gives up the role with no push.
                if (Bengala.Player.name == "Nun")
                {
                    this.audio.clip = (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop[UnityEngine.Random.Range(0, (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop.Length)];
                    this.audio.Play();
                    Bengala.Player = transform;
                    GetInmunity();
                    ToRun();
                }
                else
                {
                    LaTraesPlayer PlayerIn = Bengala.Player.GetComponent(typeof(LaTraesPlayer)) as LaTraesPlayer;

                    // An immune holder cannot be robbed, so the new holder's immunity protects it
                    // for inmuneTime seconds.
                    if (PlayerIn.inmunity == false)
                    {
                        // The old holder is frozen in PushFront with a hurt sound, the taker plays
                        // a hop sound and becomes the holder.
                        PlayerIn.CanMove = false;

                        PlayerIn.deltaHitTime = 0;
                        PlayerIn.state = LTPlayerStates.PushFront;

                        PlayAnimation(Bengala.Player.name, "Push");
                        Bengala.Player.audio.clip = (Bengala.Player.GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hurt[UnityEngine.Random.Range(0, (Bengala.Player.GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hurt.Length)];
                        Bengala.Player.audio.Play();
                        
                        this.audio.clip = (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop[UnityEngine.Random.Range(0, (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop.Length)];
                        this.audio.Play();

                        Bengala.Player = transform;
                        GetInmunity();
                        ToRun();
                    }
                }
            }
        }
        else
        {
            // dangerTime mode: only the holder acts, pushing the first non-immune player within
            // minDist and handing it the role.
            if (Bengala.Player.name == this.name)
            {
                foreach (LaTraesPlayer player in players)
                {
                    if (player.name != this.name && Vector3.Distance(transform.position, player.transform.position) < minDist)
                    {
                        MoveController otherMC = player.GetComponent(typeof(MoveController)) as MoveController;
                        if (player.inmunity == false)
                        {
                            // Clears targeting so the pushed player stops moving; SelectInput sets
                            // a mode again when PushFront ends.
                            otherMC.targetMode = TargetMode.TargetNone;
                            player.CanMove = false;
                            player.deltaHitTime = 0;
                            player.state = LTPlayerStates.PushFront;
                            PlayAnimation(player.name, "Push");

                            player.audio.clip = (player.GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hurt[UnityEngine.Random.Range(0, (player.GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hurt.Length)];
                            player.audio.Play();
                            this.audio.clip = (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop[UnityEngine.Random.Range(0, (GetComponentInChildren(typeof(LaTraesPlayerShortCuts)) as LaTraesPlayerShortCuts).hop.Length)];
                            this.audio.Play();
                            Bengala.Player = player.transform;
                            ToRun();
                            // Stops after one push; the receiver gets no immunity in this branch.
                            break;
                        }
                    }
                    else if (Bengala.Player.name == "Nun" && (Vector3.Distance(transform.position, Bengala.Player.position) < minDist))
                    {
                        Bengala.Player.name = this.name;
                    }
                }
            }
        }
    }

    /// <summary>
    /// El personaje comienza a correr. Dependiendo de si tiene o no la Vengala, se usara distinta animacion
    /// </summary>
    public void ToRun()
    {
        // Animation depends on whether this character now holds the role, so call it after any
        // change of Bengala.Player.
        PlayAnimation(this.name, Bengala.Player.name != this.name ? "Run" : "RunVengala");
    }
    /// <summary>
    /// El personaje regresa al estado normal.
    /// </summary>
    public void ToIdle()
    {
        MoveController otherMC = base.gameObject.GetComponent(typeof(MoveController)) as MoveController;
        // Sets the sequence MoveController plays while idle, again chosen by holder status.
        otherMC.idleSequence = Bengala.Player.name != this.name ? "IdleWait" : "IdleVengala";
    }

    /// <summary>
    /// Para establecer que animacion debe reproducir el personaje
    /// </summary>
    /// <param name="Avatar">Nombre el personaje</param>
    /// <param name="animation">Nombre de animacion</param>
    public void PlayAnimation(string Avatar, string animation)
    {
        (GameObject.Find(Avatar).GetComponentInChildren(typeof(MoveController)) as MoveController).runSequence = animation;
    }
    /// <summary>
    /// Optiene inmunidad temporal contra los otros personajes.
    /// </summary>
    public void GetInmunity()
    {
        // The spawned effect receives this player and inmuneTime as its lifetime, so it lasts as
        // long as the immunity.
        GameObject Effect = Instantiate(gameState.inmuneEffect) as GameObject;
        (Effect.GetComponent(typeof(LaTraesInmunity)) as LaTraesInmunity).player = gameObject;
        (Effect.GetComponent(typeof(LaTraesInmunity)) as LaTraesInmunity).timeExist = inmuneTime;
        MC.runTopSpeed = MC.runTopSpeed * sprintFactor;
        inmunity = true;
        // Each call schedules one LostInmunity, so repeated boosts are each divided back out;
        // immunity ends at the first expiry.
        Invoke("LostInmunity", inmuneTime);
    }
    /// <summary>
    /// Pierde la inmunidad temporal.
    /// </summary>
    private void LostInmunity()
    {
        inmunity = false;
        // Divides rather than restoring normalRun, so any speed change made during the immunity is
        // kept in proportion.
        MC.runTopSpeed = MC.runTopSpeed / sprintFactor;
    }
    /// <summary>
    /// Sets an absolute speed for setStickyTime seconds. A call while already sticky replaces the
    /// speed and limit but keeps the elapsed stickyTime.
    /// </summary>
    public void IsSticky(float stickySpeed, float setStickyTime)
    {
        MC.runTopSpeed = stickySpeed;
        maxStickyTime = setStickyTime;
        isSticky = true;
    }
}
