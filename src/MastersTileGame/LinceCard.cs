/*
 * A single table card: holds its face number and texture and tints its frame. Non-main cards take
 * an unused face from the manager's listOfCards in Start, mark it in cardsSelected and receive a
 * random tilt of up to 90 degrees either way. SelectAnotherCardFromDeck later swaps the face: it
 * picks a value not present in listOfCards, writes it over the current face's entry, waits
 * timeToChangeACard seconds, then applies it and spawns the given particles.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Lince/LinceCard")]
public class LinceCard : MonoBehaviour
{
    [HideInInspector]
    public ParticleAnimator ParticlesLinceMagic;
    [HideInInspector]
    public bool showed;
    [HideInInspector]
    public int numberOfCard;
    [HideInInspector]
    public bool mainCard;
    [HideInInspector]
    public Material frameColor;
    Color normalFrameColor;

    int currentFace = 0;
    LinceManager manager;
    bool cardSelected = false;
        
    void Start()
    {
        manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;
        // Reading .material gives this renderer its own material instance, so colour changes touch
        // only this card's frame.
        frameColor = ((MeshRenderer)transform.FindChild("Frame").GetComponent(typeof(MeshRenderer))).material;
        normalFrameColor = frameColor.color;
        showed = false;
        if(!mainCard)
        {
            // Each LookForCard call tries up to listOfCards.Length random slots; the loop repeats
            // until one of them was free.
            do
            {
                LookForCard();
            }
            while (!cardSelected);
            transform.Rotate(Vector3.forward * Random.Range(-90.0F, 90.0F));
        }
    }

    void LookForCard()
    {
        int number;
        for (int j = 0; j < manager.listOfCards.Length; j++)
        {
            number = Random.Range(0, manager.listOfCards.Length);
            if (!manager.cardsSelected[number])
            {
                manager.cardsSelected[number] = true;
                SelectNextCard(manager.listOfCards[number]);
                break;
            }
        }
    }

    public void SelectAnotherCardFromDeck(ParticleAnimator playerParticles)
    {
        ParticlesLinceMagic = playerParticles;
    	StartCoroutine(SelectAnotherCardFromDeckCoroutine());
    }
    
    IEnumerator SelectAnotherCardFromDeckCoroutine()
    {
    	// r runs from 0 to Length - 1; if it already appears in listOfCards the coroutine restarts
    	// after the end of the frame and draws again.
    	int r = Random.Range(0, manager.listOfCards.Length);
    	bool chosen = false;
    	for(int i = 0; i < manager.listOfCards.Length; i++)
	    	if(r == manager.listOfCards[i])
	    		chosen = true;
        yield return new WaitForEndOfFrame();
    	if(chosen)
    	    StartCoroutine(SelectAnotherCardFromDeckCoroutine());
    	else
    	{
    		// Every slot holding the current face is overwritten with r, so the list keeps
    		// matching the faces on the table.
    		for(int i = 0; i < manager.listOfCards.Length; i++)
    			if(manager.listOfCards[i] == currentFace)
    				manager.listOfCards[i] = r;
    		yield return new WaitForSeconds(manager.timeToChangeACard); 
    		SelectNextCard(r);
            Instantiate(ParticlesLinceMagic, transform.position, Quaternion.identity);
    	}
    }
    
    public void SetFrameColor(Color color, float seconds)
    {
        frameColor.color = color;
        // The colour captured in Start is restored by name after the given seconds.
        Invoke("FixFrameColor", seconds);

    }

    void FixFrameColor()
    {
        frameColor.color = normalFrameColor;
    }

    /// <summary>
    /// index serves both as the texture index into manager.deck and as the number compared with the
    /// main card's number.
    /// </summary>
    public void SelectNextCard(int index)
    {
    	Texture2D texture = manager.deck[index];
    	currentFace = index;
        transform.name = "Card " + currentFace.ToString();
    	numberOfCard = index;
        ((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).material.mainTexture = texture;
        cardSelected = true;
    }

}
