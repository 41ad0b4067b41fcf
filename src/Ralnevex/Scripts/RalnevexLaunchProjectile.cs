/*
 * Drives one cannon: it spawns a coloured projectile aimed at a stored target, then animates its
 * button being pressed and released before it can fire again. InstatiateNextProjectile fires only
 * while the gun is loaded. Firing unloads it and starts the scale animation that Update runs frame
 * by frame, shrinking bbutton toward scaleDown times its size and growing it back. When the
 * release ends, the charge sound plays and the gun is loaded again.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class RalnevexLaunchProjectile : MonoBehaviour
{
    public GameObject projectile;
    public float scaleDown;
    public Vector3 tempTarget;
    /// <summary>
    /// Static, so shared by all guns; each gun's Awake sets the same values.
    /// </summary>
    public static float incrementDown;
    public static float incrementUp;
    public Transform pivotProjectile;
    private float incrementDistance;
    private Vector3 initialScale;
    private Vector3 finalScale;
    private bool isInstantiate;
    private bool isScaling;
    private bool up;
    private bool down;
    Transform button, bbutton, hornBall;
    RalnevexGameState ralnevexGS;
    public AudioClip[] snd_tumba_canon;
    public AudioClip snd_tumba_charge;

    // The gun's parts are its children of the same names; it starts loaded
    void Awake()
    {
        ralnevexGS = (RalnevexGameState)FindObjectOfType(typeof(RalnevexGameState));
        button = transform.Find("button");
        bbutton = transform.Find("bbutton");
        hornBall = transform.Find("hornBall");
        initialScale = bbutton.localScale;
        finalScale = initialScale * scaleDown;
        incrementDown = 0.1f;
        incrementUp = 0.02f;
        isInstantiate = true;
    }

    void Update()
    {
        if (isScaling)
        {
            if (down)
            {
                // Steps are per frame, not per second: the press takes about 10 frames at 0.1 and
                // the release about 50 frames at 0.02.
                incrementDistance += incrementDown;
            }
            else if (up)
            {
                incrementDistance += incrementUp;
            }

            bbutton.localScale = Vector3.Lerp(initialScale, finalScale, incrementDistance);

            if (incrementDistance >= 1)
            {
                incrementDistance = 0;
                // Swapping the two scales reverses the lerp. After the release swaps again,
                // initialScale is back to full size for the next press.
                Vector3 aux = finalScale;
                finalScale = initialScale;
                initialScale = aux;
                if (down)
                {
                    up = true;
                    down = false;

                }
                else if (up)
                {

                    up = false;
                    SoundLoadingGun();
                    isScaling = false;
                    isInstantiate = true;
                }
            }
        }
    }

    public void UpdateTempTarget(Vector3 newPosition)
    {
        // Read only when a projectile is spawned, so a later change does not redirect a projectile
        // already fired.
        tempTarget = newPosition;
    }

    public void ChangeMaterial(int selectMaterial)
    {
        // selectMaterial must be a valid index into both the buttons and hornBalls arrays of the
        // game state.
        button.renderer.material = RalnevexGameState.current.buttons[selectMaterial];
        hornBall.renderer.material = RalnevexGameState.current.hornBalls[selectMaterial];
    }

    public void InstatiateNextProjectile(Color playerColor, RalnevexPlayer player)
    {

        // Calls during the press animation do nothing, limiting each gun to one projectile per
        // press cycle.
        if (isInstantiate)
        {

            GameObject pre = (GameObject) Instantiate(projectile, pivotProjectile.position, pivotProjectile.rotation);
            pre.name = "Projectile" + name;
            RalnevexShootProjectile script = pre.GetComponent(typeof(RalnevexShootProjectile)) as RalnevexShootProjectile;
            script.player = player;
            // Each shot creates its own Diffuse material tinted with the shooter's colour.
            Material temp = new Material(Shader.Find("Diffuse"));
            temp.color = playerColor;
            script.renderer.material = temp;
            script.finalPosition = tempTarget;

            isInstantiate = false;
            down = true;
            isScaling = true;
            incrementDistance = 0;
        }
    }

    void SoundLoadingGun()
    {
        if (snd_tumba_charge != null)
        {
           ralnevexGS.audioManager.Play(snd_tumba_charge, transform);
        }
    }
}
