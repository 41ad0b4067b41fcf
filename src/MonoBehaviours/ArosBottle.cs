/*
 * Runs one bottle slot on the table: it holds a spawned bottle mesh whose kind comes from
 * scoreValue, scores hits for players, and plays a shake, sink and rise animation. A ring entering
 * the trigger, or a bomb in the same line, calls OnHit. OnHit works out the score and the popup
 * prefab index, reports them to ArosGameState, and picks the next scoreValue. The mesh itself is
 * swapped later, when Update reaches GoingUp while the bottle is hidden. Values of at least
 * bottleValues[0] are regular bottles; smaller values are special, with 5 a bomb that hits the
 * rest of its line and 6 a bonus bottle.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Aros/ArosBottle")]
public class ArosBottle : MonoBehaviour
{
    /// <summary>
    /// The regular/special split compares against entry 0, so it must be the smallest; ChangeBottle
    /// matches textures against entries 0 to 2.
    /// </summary>
    public byte[] bottleValues = new byte[] {10, 20, 50};

    public GameObject hitEffectPrefab;
    public GameObject specialBottleEffect;
    public GameObject explosion;
    public GameObject bottleHitEffect;

    public GameObject[] bottleMesh;
    public Texture[] charroTextures;
    public Texture[] bottleTextures;
    public AudioClip[] bottleSounds = new AudioClip[4];

    /// <summary>
    /// Starts at 10, a regular bottle. Values below bottleValues[0] are special: 5 and 6 have their
    /// own meshes, and any other small value indexes charroTextures.
    /// </summary>
    private byte scoreValue = 10;
    /// <summary>
    /// bottleNumber % 4 is the slot's line, and the slots of one line are line + 0, 4, 8 and 12.
    /// </summary>
    public int bottleNumber;

    public GameObject[] scoreElements;
    private GameObject currentBottle;

    public AudioClip SpkGeneralReward;

    public AudioClip audioAparition;
    public AudioClip audioOnHit;

    public AudioManager audioManager;

    private ArosGameMaster gameMaster;
    private ArosGameState gameState;

    private bool nowMoving;
    private bool isHit;

    /// <summary>
    /// Particle colour gradient, filled with the hitting player's colour by DoFillColors.
    /// </summary>
    private Color[] newColors = new Color[5];

    /// <summary>
    /// Seconds since the current hit started the animation.
    /// </summary>
    private float currentShakes;
    /// <summary>
    /// Extra seconds the bottle stays sunk below the table before rising.
    /// </summary>
    private float hideTime;

    private int knowBottle;
    private bool bomba;

    private GameObject hitEffect;

    private Vector3 originalPosition;

    private void Start()
    {
        // Saved so the end of each animation can snap the parent back to exactly this spot.
        originalPosition = transform.parent.position;
        // Found by object name, so the scene needs objects named ArosGamemaster and GameState.
        gameMaster = (ArosGameMaster)GameObject.Find("ArosGamemaster").GetComponent(typeof(ArosGameMaster));
        gameState = (ArosGameState)GameObject.Find("GameState").GetComponent(typeof(ArosGameState));
        audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
        ChangeBottle();
    }

    /// <summary>
    /// With hideTime h the timeline is: shake until 0.8 s, sink at 5 units/s from 0.5 to 0.9 s (2
    /// units), stay hidden until 0.9+h, then rise at 5 units/s until 1.3+h. With h = 0 the rise
    /// also lasts 0.4 s and climbs the same 2 units.
    /// </summary>
    private void Update()
    {
        if (nowMoving)
        {
            if (currentShakes >= 1.3f + hideTime)
            {
                nowMoving = false;
                currentShakes = 0;
                // Per-frame steps don't add up to exactly 2 units each way, so the position is
                // reset here.
                transform.parent.position = originalPosition;
            }
            else
            {
                if (currentShakes >= 0.5f && currentShakes <= 0.9f) GoingDown(transform.parent);
                if (currentShakes > 0.9f + hideTime) GoingUp(transform.parent);
                if (currentShakes <= 0.8f) ShakeOff();

                currentShakes += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Hits during the animation are ignored. The collider's parent must carry an ArosRing, and
    /// that parent is destroyed 0.3 s later.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {

        if (nowMoving) return;
        MakeMove();

        ArosRing ring = (ArosRing)other.gameObject.transform.parent.gameObject.GetComponent(typeof(ArosRing));
        int playNumber = ring.GetPlayerData();
        Color playerColor = ring.GetPlayerColor();

        Destroy(other.gameObject.transform.parent.gameObject, 0.3f);

        OnHit(playNumber, playerColor, true);
    }

    public void OnHit(int pNumber, Color pColor, bool makeSound)
    {
        // Once the game has ended, a hit neither scores nor starts the animation.
        if (gameState.EndGame()) return;

        int score = 0;
        int numberObject = 0;

        // Bottles hit by a bomb start moving here, since they never pass through OnTriggerEnter.
        MakeMove();

        //		Play the sound
        int soundIndex = Mathf.RoundToInt((bottleSounds.Length - 2) * Random.value);

        //		see if it was a regular bottle...
        if (scoreValue >= bottleValues[0])
        {
            // For a regular bottle, score is its value and numberObject its position in
            // bottleValues, left at 0 for entry 0; with the defaults, 50 gives 2.
            score = scoreValue;

            for (byte i = 1; i < bottleValues.Length; i++)
            {
                if (bottleValues[i] == scoreValue)
                {
                    numberObject = i;
                    bomba = false;
                    break;
                }
            }
        }

        //		... or a special one
        else
        {
            // For a special bottle, the base score is the last regular value (50 by default) and
            // the popup column is 2.
            score = bottleValues[bottleValues.Length - 1];
            numberObject = 2;

            //		check if it's gonna be hit by the player or by the helix
            if (scoreValue == pNumber - 1)
            {
                // When scoreValue equals pNumber - 1, the score doubles and the popup column
                // becomes 3.
                score *= 2;
                numberObject = 3;
            }

            // The bomb plays the last sound, rumbles the hitter's controller and hits every other
            // bottle in its line. Those calls go straight to OnHit, so those bottles score even
            // while they are already moving.
            if (scoreValue == 5)
            {
                numberObject = 2;
                //			Play the CRASH sound
                soundIndex = bottleSounds.Length - 1;

                //			Rumble
                gameState.RumbleForPlayer((byte)(pNumber - 1));

                //			then hit the other bottles in the same line
                byte thisLine = (byte)(bottleNumber % 4);
                // For bottleNumber 6, thisLine is 2 and the loop visits 2, 6, 10 and 14, skipping
                // 6.
                for (byte i = 0; i <= 12; i += 4)
                {
                    if (bottleNumber != i + thisLine) HitBottle(i + thisLine, pNumber, pColor, false);
                }
            }

            // The bonus bottle always scores 150 and uses popup column 4.
            if (scoreValue == 6) {
                score = 150;
                numberObject = 4;
            }
            bomba = true;
        }

        // The popup index has five columns per player, so player 2 hitting a 50 bottle gives 1*5+2
        // = 7.
        knowBottle = (pNumber - 1) * 5 + numberObject;

        // A non-bomb hit landing in column 2 of any player's block is remapped to popups 20 to 23
        // and scores 35 in place of its computed score.
        if (knowBottle == 2 && !bomba)
        {
            knowBottle = 20;
            score = 35;
        }
        else if (knowBottle == 7 && !bomba)
        {
            knowBottle = 21;
            score = 35;
        }
        else if (knowBottle == 12 && !bomba)
        {
            knowBottle = 22;
            score = 35;
        }
        else if (knowBottle == 17 && !bomba)
        {
            knowBottle = 23;
            score = 35;
        }

        gameState.playerCoolDown(pNumber);
        ShowPoints(knowBottle);

        gameState.UpdatePlayerScore(pNumber, score);

        gameState.commonHUD.DoAnimateGlow(pNumber - 1);
        DoFillColors(pColor);

        audioManager.Play(bottleSounds[soundIndex], transform);

        // New effects spawn only when none is alive (each is destroyed after 1 s). The same field
        // holds the bomb explosion, so the check applies to whichever was spawned last.
        if (hitEffect == null)
        {
            hitEffect =
                (GameObject)Instantiate(hitEffectPrefab, transform.position, Quaternion.identity);
            ParticleAnimator effect = (ParticleAnimator)hitEffect.GetComponent(typeof(ParticleAnimator));
            effect.colorAnimation = newColors;

            Destroy(hitEffect, 1);

            if (scoreValue == 5)
            {
                hitEffect =
                    (GameObject)Instantiate(explosion, transform.position, Quaternion.identity);
                Destroy(hitEffect, 1);

                // A bomb hit puts the game master into WaitBomb.
                gameMaster.SetState((int)(ArosState.WaitBomb));
            }

            audioManager.Play(audioOnHit, transform);
        }
        // The next value is always regular: Random.value*2 rounded gives index 0, 1 or 2 with odds
        // of about 25%, 50% and 25%. Special values arrive only through SetValue.
        scoreValue = bottleValues[Mathf.RoundToInt(Random.value * (bottleValues.Length - 1))];
    }

    /// <summary>
    /// Skipped while paused. It rotates a fixed amount per frame, so the shake's speed follows the
    /// frame rate.
    /// </summary>
    private void ShakeOff()
    {
        if (Time.deltaTime <= 0) return;

        currentBottle.transform.Rotate(new Vector3(0, 8, 30));
    }

    public void MakeMove()
    {
        nowMoving = true;
        isHit = true;
    }

    private void GoingDown(Transform parentBottle)
    {
        parentBottle.position = new Vector3(
                                                parentBottle.position.x,
                                                parentBottle.position.y + (-5 * Time.deltaTime),
                                                parentBottle.position.z
        );
    }

    /// <summary>
    /// The first rising frame swaps the mesh while the bottle is below the table, and every rising
    /// frame resets the rotation to undo the shake.
    /// </summary>
    private void GoingUp(Transform parentBottle)
    {
        if (isHit)
        {
            Destroy(currentBottle);
            isHit = false;
            ChangeBottle();
        }

        parentBottle.position = new Vector3(
                                                parentBottle.position.x,
                                                parentBottle.position.y + (5 * Time.deltaTime),
                                                parentBottle.position.z
        );

        currentBottle.transform.rotation = Quaternion.identity;
        currentBottle.transform.Rotate(new Vector3(270, 0, 0));
    }

    public void DoFillColors(Color playerColor)
    {
        for (int i = 0; i < newColors.Length; i++)
        {
            newColors[i] = playerColor;
        }
    }

    private void GetNewValue()
    {
        scoreValue = (byte)Mathf.RoundToInt(Random.value * (float)bottleValues.Length);
    }

    /// <summary>
    /// Shown the next time ChangeBottle runs, which happens in Start and while the bottle rises
    /// after a hit.
    /// </summary>
    public void SetValue(byte newValue)
    {
        scoreValue = newValue;
    }

    /// <summary>
    /// Mesh choice: regular values use bottleMesh[0] with the texture at the matching position, 5
    /// uses mesh 2, 6 uses mesh 3 with an attached effect and a sound at the main camera, and other
    /// small values use mesh 1 textured charroTextures[scoreValue].
    /// </summary>
    private void ChangeBottle()
    {
        if (scoreValue >= bottleValues[0])
        {
            currentBottle = (GameObject)Instantiate(
                        bottleMesh[0],
                        transform.parent.position, Quaternion.identity
            );
            // Regular bottles
            for (byte j = 0; j < 3; j++)
            {
                if (scoreValue == bottleValues[j])
                {
                    currentBottle.renderer.material.mainTexture = bottleTextures[j];
                }
            }
        }
        if (scoreValue < bottleValues[0])
        {
            // Special bottles
            if (scoreValue == 5)
			{
                currentBottle = (GameObject)Instantiate(
                            bottleMesh[2],
                            transform.parent.position, Quaternion.identity
                );
			}
			else if(scoreValue == 6)
			{
				currentBottle = (GameObject)Instantiate(
                            bottleMesh[3],
                            transform.parent.position, Quaternion.identity
                );
				GameObject effect;
	            effect = (GameObject)Instantiate(
	                  specialBottleEffect,
	                  currentBottle.transform.position, Quaternion.identity
	          );
	          effect.transform.parent = currentBottle.transform;
				audioManager.Play(audioAparition, Camera.main.transform);
			}
            else
			{
				currentBottle = (GameObject)Instantiate(
                             bottleMesh[1],
                             transform.parent.position, Quaternion.identity
                );
				
                currentBottle.renderer.material.mainTexture = charroTextures[scoreValue];
			}
        }

        // Parenting to the slot's parent makes the sink and rise move the mesh; GoingUp reapplies
        // the same 270 degree x rotation.
        currentBottle.transform.parent = transform.parent;
        currentBottle.transform.Rotate(new Vector3(270, 0, 0));
    }

    public bool IsMoving()
    {
        return nowMoving;
    }

    private void HitBottle(int bottleNumber, int pNumber, Color pColor, bool makeSound)
    {
        // Looked up by scene path, for example AttachPointBotellas10/ArosBottle.
        ArosBottle bottle =
            (ArosBottle)GameObject.Find("AttachPointBotellas" + bottleNumber + "/ArosBottle").GetComponent(typeof(ArosBottle));

        bottle.OnHit(pNumber, pColor, makeSound);
    }

    private void ShowPoints(int valuePoints)
    {
        Vector3 pointPosition;
        GameObject toBeDestroyed;

        // The score popup appears above the bottle at a fixed height of 1.5.
        pointPosition = new Vector3(transform.position.x, 1.5f, transform.position.z);

        toBeDestroyed =
            (GameObject)Instantiate(scoreElements[valuePoints], pointPosition, Quaternion.identity);

        toBeDestroyed.transform.localScale = new Vector3(.05f, .05f, .05f);
        toBeDestroyed.transform.eulerAngles = new Vector3(90, 0, 0);
    }

    public void SetHiddingTime(float newTime)
    {
        hideTime = newTime;
    }

    public float GetHiddingTime()
    {
        return hideTime;
    }
}
