/*
 * Plays one side of a card-matching game, either from Wii remote pointer input for a human or by
 * picking cards itself each time isActive is set. Both paths end in SelectCard, which raycasts at
 * a screen point and asks the hit ParesCard to turn. It then compares the card's value with the
 * previously turned card to count pairs and report medals. The computer side keeps a shrinking
 * list of unplayed card indices so it never picks a removed card.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Pares/ParesPlayer")]
public partial class ParesPlayer : MonoBehaviour 
{
	public bool canUse = true;
	public bool isActive = false;
	public Vector3 newPos;
	public bool isHuman;

	private Vector2 texturePos = Vector2.zero;
	private Vector3 pos = Vector3.zero;
	private float xPos;
	private float yPos;
	
	/// <summary>
	/// Holds indices into gameState.facesSide. The first Length minus cardsHitted entries are still
	/// in play, and removed slots hold 255.
	/// </summary>
	public byte[] cardsPlayed;
	public int cardsHitted = 0;
	public int _selectedCard = 0;
	public float turnTime = 0.0f;
	public byte cardPlayed = 0;
	public int pairsToFind = 0;
	public GameObject particles;
	public bool killCursor;

	private bool bandDoRay = true;
	private bool bandPause = false;
	
	private byte lastCard;
	private byte pairHits = 0;
	public ParesGameState gameState = null;
	private byte _cardValue = 0;

	private TournamentManager tournamentManager;
	private GameStateMaster masterState;
		
	public byte playerNumber = 0;	// Seleziona se questa istanza è associata a P1 o a P2
	
	private ParesAudioContainer paresAudioContainer = null;
	private CommonRemoteControl commonRemoteControl = null;

	// Use this for initialization
	void Start () 
	{
		// 255 marks that no first card of a pair is waiting.
		lastCard = 255;
		pairHits = 0;
		isActive = false;
		canUse = true;
		killCursor = true;
		

		masterState = GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster)) as GameStateMaster;
		tournamentManager = GameObject.Find("TournamentManager").GetComponent(typeof(TournamentManager)) as TournamentManager;

		paresAudioContainer = FindObjectOfType (typeof(ParesAudioContainer)) as ParesAudioContainer;
		commonRemoteControl = (CommonRemoteControl) FindObjectOfType (typeof(CommonRemoteControl));
		
		playerNumber = tournamentManager.MinigamePlayer;
		selectedPlayer[] masterSelectedPlayers = masterState.getSelectedPlayers();
		// isHuman takes the selected player's npcPlayer flag as it stands.
		isHuman = masterSelectedPlayers[playerNumber].npcPlayer;
		
		if(!Application.isEditor)
		{
			// Pointing is switched off on all four remotes first, then re-enabled only for this
			// player's remote if it is human.
			for (uint i = 0; i < 4; i++)
				WiiInput.DisableDPD(i);
		}
		
		if(isHuman)
		{
			WiiInput.SetMouseButtonMapping(0, WiiButton.B);			
	
			if(!Application.isEditor)
				WiiInput.EnableDPD((uint)playerNumber);
		}
		else
		{
			cardPlayed = 0;
			cardsPlayed = new byte[12];
			for (byte i = 0; i < cardsPlayed.Length; ++i)
				cardsPlayed[i] = i;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// On pause the pointer is flagged for a restart, and ray input stays blocked until
		// WaitForRayCast reopens it 0.5 s after play resumes.
		if(Time.timeScale == 0.0f)
		{
			bandPause = true;
			bandDoRay = false;
			return;
		}
		
		if (gameState.GetState() == ParesState.Finish || gameState.GetState() == ParesState.Stop || !canUse)
			return;
			
		if(isHuman)
		{
			if(bandPause)
			{
				if(!Application.isEditor)
					WiiInput.EnableDPD((uint)playerNumber);
					
				bandPause = false;
				StartCoroutine(WaitForRayCast());
			}
				
			GetPlayerInput();
		}
		else if(isActive)
		{
			// Each activation does a single step: first a random card, then on a later activation,
			// while pairsToFind is above 0, its matching card.
			if(cardPlayed == 0)
			{
				ChooseRandomCard();
			}
			else if(pairsToFind > 0)
			{
				FindPair();
				--pairsToFind;
			}
		}
	}

	void OnGUI()
	{
		if(isHuman && (Time.timeScale != 0))
		{
			float cursorW = 0.1f * Screen.height;
			float cursorH = 0.1f * Screen.height;
			
			if(pos.x != 0 || pos.y != 0)
			{
				texturePos.x = pos.x;
				texturePos.y = pos.y;
			}

			// pos holds 0–1 screen fractions, and GUI y runs downward, so y is flipped. At
			// 1280×720 with pos (0.5, 0.25), the 72-pixel cursor is drawn at (604, 504).
			xPos = texturePos.x * Screen.width - cursorW * 0.5f;
			yPos = Screen.height - texturePos.y * Screen.height - cursorH * 0.5f;
			
			if(!killCursor)
			{
				Rect curRect = new Rect(xPos, yPos, cursorW, cursorH);
				GUI.DrawTexture(curRect, commonRemoteControl.curTextures[playerNumber]);
			}
		}
	}

	private void SelectCard(Vector3 selectPosition)
	{
		if(isActive)
		{
			Ray ray = Camera.mainCamera.ScreenPointToRay(selectPosition);
			RaycastHit hit = new RaycastHit();

			if(Physics.Raycast(ray, out hit, 10.0f))
			{
				if(((ParesCard)hit.transform.GetComponent(typeof(ParesCard))).TurnCard(this))
				{
					paresAudioContainer.audioManager.Play (paresAudioContainer.selectCarta, Camera.main.transform);

					GameObject curParticles = Instantiate(particles, hit.transform.position, Quaternion.identity) as GameObject;
					Destroy(curParticles, 0.5f);

					byte newCard = ((ParesCard)hit.transform.GetComponent(typeof(ParesCard))).cardValue;
					// Any stored value above 6 counts as no pending card, so the new card becomes
					// the first of a pair.
					if(lastCard > 6)
						lastCard = newCard;
					else
					{
						if(lastCard == newCard)
						{
							++pairHits;
							if(pairHits == 6)
								gameState.ToAddMedal(6);
								
							lastCard = 255;
						}
						else
						{
							// On a mismatch the pair count so far is reported, and lastCard keeps
							// the earlier card.
							gameState.ToAddMedal(pairHits);
						}
					}
				}
			}
		}
	}

	public byte CurrentHits()
	{
		return pairHits;
	}

	private void ChooseRandomCard()
	{
		_selectedCard = Random.RandomRange(0, cardsPlayed.Length - cardsHitted);
		_cardValue = ((ParesCard)gameState.facesSide[cardsPlayed[_selectedCard]].transform.GetComponent(typeof(ParesCard))).cardValue;
		HitCard();
		// cardPlayed stays 0 when no pair search is due, so the next activation picks another
		// random card.
		cardPlayed = (byte)((pairsToFind <= 0) ?0:1);

		// Si spegne fino alla nuova pressione di B del Wiimote
		isActive = false;
	}
	
	private void FindPair()
	{
		for (byte i = 0; i < cardsPlayed.Length - cardsHitted; ++i)
		{
			int tempValue = ((ParesCard) gameState.facesSide[cardsPlayed[i]].transform.GetComponent(typeof(ParesCard))).cardValue;
			if(tempValue == _cardValue)
			{
				_selectedCard = i;
				HitCard();
			}
		}
		
		cardPlayed = 0;
	}
	
	private void HitCard()
	{
		paresAudioContainer.audioManager.Play (paresAudioContainer.selectCarta, Camera.main.transform);
		++cardsHitted;
		
		// Safety test
		if(cardsHitted > 12)
			return;
		
		SelectCard(Camera.mainCamera.WorldToScreenPoint(gameState.facesSide[cardsPlayed[_selectedCard]].transform.position));
		
		// The used slot is refilled from the last live slot, and that slot is then marked 255. For
		// example, with 12 cards, hitting slot 3 first moves cardsPlayed[11] into slot 3.
		cardsPlayed[_selectedCard] = cardsPlayed[(cardsPlayed.Length - cardsHitted)];
		cardsPlayed[(cardsPlayed.Length - cardsHitted)] = 255;
	}
	
	private IEnumerator WaitForRayCast()
	{
		yield return new WaitForSeconds(0.5f);
		
		bandDoRay = true;
	}
}
