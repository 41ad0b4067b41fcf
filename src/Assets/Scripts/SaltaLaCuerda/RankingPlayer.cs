/*
 * Switches a character between a lit, happy look and a dark, idle look depending on how close it
 * stands to a target. Start caches the skin and optional tuxedo materials with their colours, and
 * sets lineCrossed opposite to the current state so the first Update applies the matching look.
 * After that, Update calls ChangeToLight with HappyStart then HappyLoop while near, and
 * ChangeToDarkness with a crossfade to IdleWait once far, each only when lineCrossed flips.
 */
using UnityEngine;

public class RankingPlayer : MonoBehaviour
{

    public Material[] playerMaterials;
    public Texture happyTexture;
    bool lineCrossed;
    Color extraColor;
    Material extraMaterial;
    public Transform target;
    public float minDistanceToMorph = 1f;
    /// <summary>
    /// One saved colour per skin material, in material order; Start fills it and ChangeToLight
    /// reads it back, so it has room for three skin materials.
    /// </summary>
    Color[] colors = new Color[3];
	
	void Start ()
	{
	    var counter = 0;
        animation["HappyStart"].wrapMode = WrapMode.Once;
        animation["SadStart"].wrapMode = WrapMode.Once;
        var mySkin = ((SkinnedMeshRenderer) gameObject.GetComponentInChildren(typeof (SkinnedMeshRenderer)));
        var myTuxedo = ((MeshRenderer) gameObject.GetComponentInChildren(typeof (MeshRenderer)));
        
        if (myTuxedo)
        {
            extraMaterial = myTuxedo.material;
            extraColor = extraMaterial.color;
        }
        
        playerMaterials = mySkin.materials;
	    // Needs a skin with at least three materials; the third keeps happyTexture in both looks,
	    // since only colours change later.
	    playerMaterials[2].mainTexture = happyTexture;

	    foreach (var playerMaterial in playerMaterials)
	    {
	        colors[counter] = playerMaterial.color;
            counter++;
	    }

	    // Distance is measured in the XZ plane only, so height is ignored; with minDistanceToMorph
	    // 1, positions (0,5,0) and (0.5,0,0.5) are about 0.71 apart and count as near.
	    var me = new Vector2(transform.position.x, transform.position.z);
        var enemy = new Vector2(target.position.x,target.position.z);
	    if (Vector2.Distance(me, enemy) < minDistanceToMorph)
	    {
	        lineCrossed = false;
	    }
	    else
	    {
            lineCrossed = true;
	    }

	}

    void Update()
    {
        var me = new Vector2(transform.position.x, transform.position.z);
        var enemy = new Vector2(target.position.x, target.position.z);
        if (Vector2.Distance(me, enemy) < minDistanceToMorph)
        {
            if (!lineCrossed)
            {
                lineCrossed = true;   
                ChangeToLight();
                animation.Play("HappyStart");
            }
            if (!animation.IsPlaying("HappyStart")&&(!animation.IsPlaying("HappyLoop")))
            {
                animation.Play("HappyLoop");
            }
        }
        else
        {
           var meNow = new Vector2(transform.position.x, transform.position.z);
           var enemyNow = new Vector2(target.position.x, target.position.z);
            // A distance exactly equal to minDistanceToMorph falls in neither branch, so the look
            // is left unchanged.
            if (Vector2.Distance(meNow, enemyNow) > minDistanceToMorph)
            {
                if (lineCrossed)
                {
                    lineCrossed = false;
                    ChangeToDarkness();
                    animation.CrossFade("IdleWait");
                }
            }
       }
    }

    public void ChangeToLight()
    {

        var counter = 0;
        //Restore skin
        foreach (var playerMaterial in playerMaterials)
        {
            playerMaterial.color = colors[counter];
            counter++;
        }

        //Restore smoking
        if (extraMaterial)
        {
            extraMaterial.color = extraColor;
        }

    }

    public void ChangeToDarkness()
    {

        //Change skin
        foreach (var playerMaterial in playerMaterials)
        {
            playerMaterial.color = new Color(0.1f, 0.1f, 0.1f, 1);
        }

        //Change smoking
        if (extraMaterial)
        {
            extraMaterial.color = new Color(0.1f, 0.1f, 0.1f, 1);
        }

    }
}
