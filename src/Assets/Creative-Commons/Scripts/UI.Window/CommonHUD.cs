/*
 * Lays out a four-player HUD of GUITexture and GUIText elements and draws a shrinking timer bar
 * with immediate-mode GUI. Start gathers the language setting, the selected players and the glow
 * animations, then DoInitializeHUD turns the screen size into pixel sizes and fills per-layout
 * lookup tables. It then places every element from the table row picked by myHUD. OnGUI re-runs
 * that setup whenever the screen size changes, and draws the bar only once filledReferences is
 * set. The public DoShow, DoLoad, DoChange and DoUpdate methods let other code toggle visibility
 * and swap textures or score text for one slot or for all four.
 */
using UnityEngine;

public class CommonHUD : MonoBehaviour
{
	/// <summary>
	/// Percent of screen width or height used as the outer margin; at 1920x1080 the default 5 gives
	/// 96 px horizontally and 54 px vertically.
	/// </summary>
	public float marginPercent = 5f;
	/// <summary>
	/// Percent of screen height for the square face size; at 1080 px the default 12.8 gives 138.24
	/// px.
	/// </summary>
	public float basePercentSize = 12.8f;
	public MakeAnim GUIAnimation;
	/// <summary>
	/// Set to true only at the end of DoInitializeHUD; DoDrawClock reads it so the bar is never
	/// drawn before clockPositions and initialClockX exist.
	/// </summary>
	public bool filledReferences;
	
	private float marginHorizontal;
	private float marginVertical;
	private float baseSize;
	
	//GUI STUFF!!!! :S--CLOCK
	private const float maxClockXShake = 2f;
	private float initialClockX;
	private float clockWidth;
	private float clockHeight;
	private float clockItemValue;
	private float clockBGExtraXPixels;
	/// <summary>
	/// Horizontal pixel offset of the square bar end piece, recomputed each drawn frame from delta
	/// while doShake is on.
	/// </summary>
	private float ClockXShake;
	
	/// <summary>
	/// Time accumulated only while the bar is drawn, used as the phase of the shake sine wave.
	/// </summary>
	private float delta;

	/// <summary>
	/// Indexed first by (int)myHUD (five layouts) and then by slot 0-3; holds the viewport anchor
	/// (0..1) of each slot's elements.
	/// </summary>
	private Vector3[][] GenericPositions;
	private Vector2[][] BGPixelOffset;
	private Vector2[][] facePixelOffset;
	private Vector2[][] scorePixelOffset;
	private Vector2[][] statusPixelOffset;
	
	/// <summary>
	/// Viewport x of the four evenly spaced slot centres; these start values are overwritten in
	/// DoInitializeHUD before any table is built.
	/// </summary>
	private float[] linearPosX = {0.2f,0.4f,0.6f,0.8f};
	private float clockWidthPercent = 30f;
	private float clockHeightPercent = 2f;
	private float clockItemPercent = 8f;
	private float clockBGExtraXPixelsPercent = 1f;
	
	
	public CommonHUDType myHUD;
	public CommonClockType myClock;
	/// <summary>
	/// Pixel corner of the bar for each of the three values cast from myClock; built in
	/// DoFillDataMatrix.
	/// </summary>
	private Vector2[] clockPositions;

	public Font fontSize8;
	public Texture[] BG = new Texture[4];
	public Texture[] face = new Texture[4];
	public Texture[] extraFace = new Texture[4];
	public Texture[] npcStatus = new Texture[4];
	public Texture[] humanStatusSpanish = new Texture[4];
	public Texture[] humanStatusEnglish = new Texture[4];
	public Texture[] BGLose = new Texture[5];


	/// <summary>
	/// Bar pieces by index: 0 end square, 3 back panel, 6 left back cap, 7 bar background, 8 right
	/// cap, 1 or 2 the fill chosen by barIndex, and 4 or 5 its left cap.
	/// </summary>
	public Texture[] clockElements = new Texture[9];
	
	/// <summary>
	/// Fraction of the bar already used up: 0 draws the full width and 1 draws zero width, since
	/// the fill starts at clockPercent*clockWidth.
	/// </summary>
	public float clockPercent;
	public float clockYOffset;
	
	private bool showClock = true;
	
	
	public GUITexture[] GUIBG = new GUITexture[4];
	public GUITexture[] GUIFace = new GUITexture[4];
	public GUITexture[] GUIExtraFace = new GUITexture[4];
	public GUIText[] GUIScore = new GUIText[4];
	public GUITexture[] GUIStatus = new GUITexture[4];
	
	/// <summary>
	/// Per-slot index into extraFace and face; Start seeds it from character numbers and
	/// DoChangeFace replaces it with player indices.
	/// </summary>
	private int[] facesOrder = new int[4] {0,1,2,3};
	
	private bool doShake;
	
	/// <summary>
	/// Fill texture index, 1 normally and 2 while DoAlarmClock(true) is active; its left cap uses
	/// barIndex + 3.
	/// </summary>
	private int barIndex = 1;
	
	/// <summary>
	/// Screen size seen by the last DoInitializeHUD; OnGUI compares against it to detect a resize.
	/// </summary>
	private float usedScreenWidth;
	private float usedScreenHeight;
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private bool englishActive = true;
	
	public bool hideOnStart;
	
	public Transform[] glowRoot = new Transform[4];
	public GUITexture[] glowGuiTexturesPos = new GUITexture[4];
	public GUITexture[] glowGuiTexturesNeg = new GUITexture[4];
	public Animation[] glowAnims = new Animation[4];
	
	public GameStateMaster _masterState;
	
	selectedPlayer[] currentPlayers;
	
	/// <summary>
	/// The order here matters: gameOptions must be found before ChangeLanguageProps reads it, and
	/// currentPlayers must hold at least four entries before DoInitializeHUD, because
	/// DoLocateAndDrawHUD indexes it per slot.
	/// </summary>
	void Start()
	{
		transform.position = Vector3.zero;
		gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		ChangeLanguageProps();
		
		_masterState = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		
		for(byte i = 0; i < 4; i++)
		{
			// Each glow Animation is looked up by a scene object name built from the slot number;
			// its "InOut" clip is set to double speed once here.
			glowAnims[i] = GameObject.Find("P" + i + "GlowAnim").GetComponent(typeof(Animation)) as Animation;
			glowAnims[i]["InOut"].speed = 2;
		}
		currentPlayers = _masterState.getSelectedPlayers();
		for(int i = 0; i < 4; i++) 
		{
			facesOrder[i] = (int)currentPlayers[i].characterNumber;
		}
		
		barIndex = 1;
		
		DoInitializeHUD();
		
		if(hideOnStart)
		{
			DoShowAll(false);
		}
	}
	
	/// <summary>
	/// Derives every pixel size from the current screen, fills the lookup tables, then places the
	/// elements; initialClockX must be read after DoFillDataMatrix has rebuilt clockPositions.
	/// </summary>
	public void DoInitializeHUD()
	{
		filledReferences = false;
		usedScreenWidth = Screen.width;
		usedScreenHeight = Screen.height;
		
		marginHorizontal = Screen.width * (marginPercent / 100f);
		marginVertical = Screen.height * (marginPercent / 100f);
		baseSize = Screen.height * (basePercentSize / 100f);
		
		// Distance of the height/width ratio from 0.75, used to narrow the bar on wider screens;
		// at 1920x1080 it is |0.75 - 0.5625| = 0.1875, so clockWidth = 1920 * (0.30 - 0.09375) =
		// 396 px.
		float dFix = Mathf.Abs(0.75f - ((float) Screen.height / (float) Screen.width));
		
		clockWidth =  Screen.width * ((clockWidthPercent / 100) - (dFix * 0.5f));
		clockHeight =  Screen.height * (clockHeightPercent / 100);
		clockBGExtraXPixels =  Screen.width * (clockBGExtraXPixelsPercent / 100);
		clockItemValue =  Screen.height * (clockItemPercent / 100);
		
		// The width left after both margins is split into four equal columns; at 1920 px that is
		// 1728 / 4 = 432, giving centres (96 + 216) / 1920 = 0.1625, then 0.3875, 0.6125 and
		// 0.8375.
		float usedMarginWidth = Screen.width - (marginHorizontal * 2f);
			
		float usedWidth = usedMarginWidth / 4f;
		float offSpacing = marginHorizontal;
		for(int i = 0; i < 4; i++)
		{
			linearPosX[i] = ((offSpacing + usedWidth*0.5f) / Screen.width);
			offSpacing += usedWidth;
		}
		
		DoFillDataMatrix();
		DoLocateAndDrawHUD();
		
		initialClockX = clockPositions[(int) myClock].x;
		
		filledReferences = true;
	}
	
	void OnGUI()
	{
		// Re-running the whole setup on a size change keeps the pixel insets, which do not scale
		// on their own, in step with the new resolution.
		if(usedScreenWidth != Screen.width || usedScreenHeight != Screen.height)
		{
			DoInitializeHUD();
		}

		if(showClock)
		{
			DoDrawClock();
		}
	}
	
	/// <summary>
	/// Draws the bar in screen pixels with GUI.DrawTexture, where later draws cover earlier ones:
	/// back panel and caps first, then the fill and its cap, then the end square.
	/// </summary>
	void DoDrawClock()
	{
		// While time is frozen this object is moved away from the origin and the bar is skipped;
		// any other time scale puts it back at the origin.
		if(Time.timeScale == 0f)
		{
			transform.position = new Vector3(100,100,100);
			return;
		}
		else
		{
			if(Time.timeScale != 0f)
			{
				transform.position = Vector3.zero;
			}
		}
		
		if(filledReferences)
		{
			delta += Time.deltaTime;
			
			// The shake swings between -2 and +2 px; at delta = 0.1 s the offset is 2 * sin(2) ≈
			// 1.82 px.
			ClockXShake = doShake ? maxClockXShake * Mathf.Sin(delta * 20f) : 0f;

			Rect backClockRect = new Rect(clockPositions[(int) myClock].x - (clockBGExtraXPixels * 0.5f), clockPositions[(int) myClock].y - (clockBGExtraXPixels * 0.5f) + (clockYOffset), clockWidth + clockBGExtraXPixels, clockHeight + clockBGExtraXPixels);
			// A square of clockItemValue pixels at the right end of the bar, vertically centred on
			// the bar's top edge; it is the only piece that shakes.
			Rect leftExtraBGRect = new Rect(clockPositions[(int) myClock].x + clockWidth - clockItemValue*0.2f + ClockXShake, clockPositions[(int) myClock].y - (clockItemValue * 0.5f) + (clockYOffset), clockItemValue, clockItemValue);

			// The fill keeps its right edge fixed and loses width from the left; with clockWidth
			// 396 and clockPercent 0.25 it starts 99 px in and is 297 px wide.
			Rect mainClockRect = new Rect(initialClockX + (clockPercent * (clockWidth)), clockPositions[(int) myClock].y + (clockYOffset), clockWidth - (clockPercent * clockWidth), clockHeight);
			
			Rect mainBackLeftBGRect = new Rect(clockPositions[(int) myClock].x - (clockBGExtraXPixels * 1.5f), clockPositions[(int) myClock].y - (clockBGExtraXPixels * 0.5f) + (clockYOffset), clockBGExtraXPixels, clockHeight + clockBGExtraXPixels);

			// The fill's left cap sits just left of wherever the fill currently starts, so it
			// moves as clockPercent grows.
			Rect mainLeftClockRect = new Rect(initialClockX + (clockPercent * (clockWidth)) - clockBGExtraXPixels, clockPositions[(int) myClock].y + (clockYOffset), clockBGExtraXPixels, clockHeight);
			Rect mainRightClockRect = new Rect(initialClockX - (clockBGExtraXPixels), clockPositions[(int) myClock].y + (clockYOffset), clockBGExtraXPixels, clockHeight);
			
			Rect mainBGClockRect = new Rect(initialClockX, clockPositions[(int) myClock].y + (clockYOffset), clockWidth, clockHeight);
			
			GUI.DrawTexture(backClockRect, clockElements[3]);
			GUI.DrawTexture(mainBackLeftBGRect, clockElements[6]);
			GUI.DrawTexture(mainBGClockRect, clockElements[7]);
			GUI.DrawTexture(mainRightClockRect, clockElements[8]);
			
			//Extra Resizable Border
			GUI.DrawTexture(mainClockRect, clockElements[barIndex]);
			GUI.DrawTexture(mainLeftClockRect, clockElements[barIndex + 3]);

			GUI.DrawTexture(leftExtraBGRect, clockElements[0]);
		}
	}
	
	/// <summary>
	/// For each slot, every element gets the layout's viewport anchor plus a pixel inset from the
	/// matching table, and z rises after each element so the later ones stack over the earlier
	/// ones.
	/// </summary>
	public void DoLocateAndDrawHUD()
	{
		for(int i = 0; i < 4; i++)
		{
			Vector3 newPos = GenericPositions[(int) myHUD][i];
			
			GUIBG[i].transform.position = newPos;
			GUIBG[i].pixelInset = new Rect(BGPixelOffset[(int) myHUD][i].x, BGPixelOffset[(int) myHUD][i].y, baseSize * 2, baseSize);
			GUIBG[i].texture = BG[i];
			
			
			// The extra face is only 0.01 above the background, while glow, face, status and score
			// each step up by a whole unit.
			newPos.z += (0.01f);
			
			//EXTRAFACE
			GUIExtraFace[i].transform.position = newPos;
			GUIExtraFace[i].pixelInset = new Rect(facePixelOffset[(int) myHUD][i].x, facePixelOffset[(int) myHUD][i].y, baseSize, baseSize);
			GUIExtraFace[i].texture = extraFace[facesOrder[i]];
			
			//EXTRAFACEGLOW
			newPos.z += (1f);
			
			glowRoot[i].position = newPos;
			// Both glow textures sit at the same local z under glowRoot, scaled down from the
			// root's z.
			glowGuiTexturesPos[i].transform.localPosition = new Vector3(0f,0f,newPos.z * (0.01f));
			glowGuiTexturesNeg[i].transform.localPosition = new Vector3(0f,0f,newPos.z * (0.01f));
			
			glowGuiTexturesPos[i].pixelInset = new Rect(facePixelOffset[(int) myHUD][i].x, facePixelOffset[(int) myHUD][i].y, baseSize, baseSize);
			glowGuiTexturesNeg[i].pixelInset = new Rect(facePixelOffset[(int) myHUD][i].x, facePixelOffset[(int) myHUD][i].y, baseSize, baseSize);
			
			//FACE
			newPos.z += (1f);

			GUIFace[i].transform.position = newPos;
			GUIFace[i].pixelInset = new Rect(facePixelOffset[(int) myHUD][i].x, facePixelOffset[(int) myHUD][i].y, baseSize, baseSize);
			GUIFace[i].texture = face[facesOrder[i]];
			
			//STATUS
			newPos.z += (1f);
			
			GUIStatus[i].transform.position = newPos;
			GUIStatus[i].pixelInset = new Rect(statusPixelOffset[(int) myHUD][i].x, statusPixelOffset[(int) myHUD][i].y, baseSize * 2, baseSize);
			// The status texture follows the npcPlayer flag of the player in this slot, and the
			// language flag picks between the two status sets.
			if(englishActive)
			{
				GUIStatus[i].texture = currentPlayers[i].npcPlayer ? humanStatusEnglish[i] : npcStatus[i];
			}
			else
			{
				GUIStatus[i].texture = currentPlayers[i].npcPlayer ? humanStatusSpanish[i] : npcStatus[i];
			}
			
			//SCORE
			newPos.z += (1f);
			
			GUIScore[i].transform.position = newPos;
			GUIScore[i].pixelOffset = scorePixelOffset[(int) myHUD][i];

			GUIScore[i].font = fontSize8;
		}
		
		// In the two team layouts slots 0 and 2 get BGLose[4] as their background texture.
		if(myHUD == CommonHUDType.TeamDown || myHUD == CommonHUDType.TeamUp)
		{
			DoLoadBackGround(0,BGLose[4]);
			DoLoadBackGround(2,BGLose[4]);
		}
	}
	
	/// <summary>
	/// Every table row has four entries, one per slot; the rows are indexed by (int)myHUD, so any
	/// layout value must cast to 0-4.
	/// </summary>
	private void DoFillDataMatrix()
	{
		//Generic data filler
		GenericPositions = new Vector3[5][];
		// Layout 0 anchors the slots at the four viewport corners (top-left, top-right,
		// bottom-left, bottom-right); the insets in row 0 then push each element inward by the
		// margins.
		GenericPositions[0] = new Vector3[4]
		{
			new Vector3(0,1,0),
			new Vector3(1,1,0),
			new Vector3(0,0,0),
			new Vector3(1,0,0)
		};
		// Layouts 1 and 2 place the four slots along the bottom and top edges at the column
		// centres; layouts 3 and 4 give slots 0 and 1 one shared anchor and slots 2 and 3 another,
		// a quarter of the way between their column centres.
		GenericPositions[1] = new Vector3[4]
		{
			new Vector3(linearPosX[0],0,0),
			new Vector3(linearPosX[1],0,0),
			new Vector3(linearPosX[2],0,0),
			new Vector3(linearPosX[3],0,0),
		};
		GenericPositions[2] = new Vector3[4]
		{
			new Vector3(linearPosX[0],1,0),
			new Vector3(linearPosX[1],1,0),
			new Vector3(linearPosX[2],1,0),
			new Vector3(linearPosX[3],1,0),
		};
		
		//UP
		GenericPositions[3] = new Vector3[4]
		{
			new Vector3(linearPosX[0] + ((linearPosX[1] - linearPosX[0]) * 0.25f),1,0),
			new Vector3(linearPosX[0] + ((linearPosX[1] - linearPosX[0]) * 0.25f),1,0),
			new Vector3(linearPosX[2] + ((linearPosX[3] - linearPosX[2]) * 0.25f),1,0),
			new Vector3(linearPosX[2] + ((linearPosX[3] - linearPosX[2]) * 0.25f),1,0),
		};
		
		//DOWN
		GenericPositions[4] = new Vector3[4]
		{
			new Vector3(linearPosX[0] + ((linearPosX[1] - linearPosX[0]) * 0.25f),0,0),
			new Vector3(linearPosX[0] + ((linearPosX[1] - linearPosX[0]) * 0.25f),0,0),
			new Vector3(linearPosX[2] + ((linearPosX[3] - linearPosX[2]) * 0.25f),0,0),
			new Vector3(linearPosX[2] + ((linearPosX[3] - linearPosX[2]) * 0.25f),0,0),
		};
		
		BGPixelOffset = new Vector2[5][];
		BGPixelOffset[0] = new Vector2[4]
		{
			new Vector2(marginHorizontal, -(marginVertical + baseSize)),
			new Vector2(-(marginHorizontal + (baseSize * 2)), -(marginVertical + baseSize)),
			new Vector2(marginHorizontal, marginVertical),
			new Vector2(-(marginHorizontal + (baseSize * 2)), marginVertical)
		};
		// Insets are pixels from the anchor: -baseSize centres the two-face-wide background on a
		// column, and marginVertical or -(marginVertical + baseSize) keeps it inside the bottom or
		// top edge.
		BGPixelOffset[1] = new Vector2[4]
		{
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical)
		};
		BGPixelOffset[2] = new Vector2[4]
		{
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize))
		};
		BGPixelOffset[3] = new Vector2[4]
		{
			new Vector2(-(baseSize * 0.5f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 0.5f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 0.5f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 0.5f), -(marginVertical + baseSize))
		};
		BGPixelOffset[4] = new Vector2[4]
		{
			new Vector2(-(baseSize * 0.5f), marginVertical),
			new Vector2(-(baseSize * 0.5f), marginVertical),
			new Vector2(-(baseSize * 0.5f), marginVertical),
			new Vector2(-(baseSize * 0.5f), marginVertical)
		};
		
		
		facePixelOffset = new Vector2[5][];
		facePixelOffset[0] = new Vector2[4]
		{
			new Vector2(marginHorizontal, -(marginVertical + baseSize)),
			new Vector2(-(marginHorizontal + (baseSize * 2)), -(marginVertical + baseSize)),
			new Vector2(marginHorizontal, marginVertical),
			new Vector2(-(marginHorizontal + (baseSize * 2)), marginVertical)
		};
		facePixelOffset[1] = new Vector2[4]
		{
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical)
		};
		facePixelOffset[2] = new Vector2[4]
		{
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize))
		};
		// In the shared-anchor layouts the two faces of a pair are drawn on either side of the
		// anchor: the first spans -baseSize to 0 and the second baseSize to 2*baseSize.
		facePixelOffset[3] = new Vector2[4]
		{
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(baseSize, -(marginVertical + baseSize))
		};
		facePixelOffset[4] = new Vector2[4]
		{
			new Vector2(-baseSize, marginVertical),
			new Vector2(baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(baseSize, marginVertical)
		};
		
		scorePixelOffset = new Vector2[5][];
		scorePixelOffset[0] = new Vector2[4]
		{
			new Vector2(marginHorizontal + (baseSize * 1.25f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2(-(marginHorizontal + (baseSize * 0.75f)), -(marginVertical + (baseSize * 0.25f))),
			new Vector2(marginHorizontal + (baseSize * 1.25f), marginVertical + (baseSize * 0.75f)),
			new Vector2(-(marginHorizontal + (baseSize * 0.75f)), marginVertical + (baseSize * 0.75f))
		};
		scorePixelOffset[1] = new Vector2[4]
		{
			new Vector2((baseSize * 0.25f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.25f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.25f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.25f), marginVertical + (baseSize * 0.75f))
		};
		scorePixelOffset[2] = new Vector2[4]
		{
			new Vector2((baseSize * 0.25f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.25f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.25f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.25f), -(marginVertical + (baseSize * 0.25f)))
		};
		scorePixelOffset[3] = new Vector2[4]
		{
			new Vector2((baseSize * 0.5f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.5f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.5f), -(marginVertical + (baseSize * 0.25f))),
			new Vector2((baseSize * 0.5f), -(marginVertical + (baseSize * 0.25f)))
		};
		scorePixelOffset[4] = new Vector2[4]
		{
			new Vector2((baseSize * 0.5f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.5f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.5f), marginVertical + (baseSize * 0.75f)),
			new Vector2((baseSize * 0.5f), marginVertical + (baseSize * 0.75f))
		};
		
		statusPixelOffset = new Vector2[5][];
		statusPixelOffset[0] = new Vector2[4]
		{
			new Vector2(marginHorizontal, -(marginVertical + baseSize)),
			new Vector2(-(marginHorizontal + (baseSize * 2)), -(marginVertical + baseSize)),
			new Vector2(marginHorizontal, marginVertical),
			new Vector2(-(marginHorizontal + (baseSize * 2)), marginVertical)
		};
		statusPixelOffset[1] = new Vector2[4]
		{
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical),
			new Vector2(-baseSize, marginVertical)
		};
		statusPixelOffset[2] = new Vector2[4]
		{
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize)),
			new Vector2(-baseSize, -(marginVertical + baseSize))
		};
		statusPixelOffset[3] = new Vector2[4]
		{
			new Vector2(-(baseSize * 1.25f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 0.25f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 1.25f), -(marginVertical + baseSize)),
			new Vector2(-(baseSize * 0.25f), -(marginVertical + baseSize))
		};
		statusPixelOffset[4] = new Vector2[4]
		{
			new Vector2(-(baseSize * 1.25f), marginVertical),
			new Vector2(-(baseSize * 0.25f), marginVertical),
			new Vector2(-(baseSize * 1.25f), marginVertical),
			new Vector2(-(baseSize * 0.25f), marginVertical)
		};
		
		// The three bar positions are centred horizontally, at the top, middle and bottom of the
		// screen in GUI coordinates, where y grows downward.
		clockPositions = new Vector2[3];
		clockPositions[0] = new Vector2((Screen.width * 0.5f) - (clockWidth * 0.5f), (marginVertical + (clockItemPercent * 0.5f)));
		clockPositions[1] = new Vector2((Screen.width * 0.5f) - (clockWidth * 0.5f), (Screen.height * 0.5f) - (clockHeight * 0.5f));
		clockPositions[2] = new Vector2((Screen.width * 0.5f) - (clockWidth * 0.5f), Screen.height - (marginVertical + (clockHeight + (clockItemPercent * 0.5f))));
	}
	
	/// <summary>
	/// Hides or shows the player elements and the bar; the extra faces keep their own state and are
	/// toggled only by DoShowFaceBG.
	/// </summary>
	public void DoShowAll(bool flag)
	{
		DoShowPlayer(flag);
		DoShowClock(flag);
	}
	
	public void DoShowClock(bool flag)
	{
		showClock = flag;
	}
	
	public void DoShowCOM(int player, bool flag)
	{
		GUIStatus[player].enabled = flag;
	}
	public void DoShowPlayer(int player, bool flag)
	{
		GUIBG[player].enabled = flag;
		GUIFace[player].enabled = flag;
		GUIScore[player].enabled = flag;
		GUIStatus[player].enabled = flag;
		glowGuiTexturesPos[player].enabled = flag;
		glowGuiTexturesNeg[player].enabled = flag;
	}
	public void DoShowCOM(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIStatus[i].enabled = flag;
		}
	}
	
	public void DoShowGlow(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
			glowGuiTexturesPos[i].enabled = flag;
			glowGuiTexturesNeg[i].enabled = flag;
		}
	}
	
	public void DoShowGlows(bool positiveGlowFlag, bool negativeGlowFlag)
	{
		for(int i = 0; i < 4; i++)
		{
			glowGuiTexturesPos[i].enabled = positiveGlowFlag;
			glowGuiTexturesNeg[i].enabled = negativeGlowFlag;
		}
	}
	public void DoShowIndividualGlow(int playerNumber, bool positiveGlowFlag, bool negativeGlowFlag)
	{
		glowGuiTexturesPos[playerNumber].enabled = positiveGlowFlag;
		glowGuiTexturesNeg[playerNumber].enabled = negativeGlowFlag;
	}
	
	public void DoShowFaceBG(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIExtraFace[i].enabled = flag;
		}
	}
	
	/// <summary>
	/// Toggles background, face, score, status and both glows for all four slots.
	/// </summary>
	public void DoShowPlayer(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
            GUIBG[i].enabled = flag;
			GUIFace[i].enabled = flag;
			GUIScore[i].enabled = flag;
			GUIStatus[i].enabled = flag;
			glowGuiTexturesPos[i].enabled = flag;
			glowGuiTexturesNeg[i].enabled = flag;
			
			
		}
	}
	
	public void DoShowScore(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIScore[i].enabled = flag;
		}
	}
	
	public void DoShowScore(int player, bool flag)
	{
		GUIScore[player].enabled = flag;
	}
	
	
	public void DoShowFace(int player, bool flag)
	{
		GUIFace[player].enabled = flag;
	}
	
	public void DoShowFace(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
            GUIFace[i].enabled = flag;
		}
	}
	
	public void DoShowBackGround(bool flag)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIBG[i].enabled = flag;
		}
	}
	
	public void DoShowBackGround(int player, bool flag)
	{
		GUIBG[player].enabled = flag;
	}
	
	/// <summary>
	/// A sleeping slot shows its own BGLose texture, while a killed slot in DoKillPlayer shows the
	/// shared BGLose[4].
	/// </summary>
	public void DoSleepPlayer(int player, bool flag)
	{
		GUIBG[player].texture = flag ? BGLose[player] : BG[player];
	}
	
	/// <summary>
	/// Every slot gets its lose background, then only the given slot is restored to its normal one.
	/// </summary>
	public void DoAwakeMyPlayer(int player)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIBG[i].texture = BGLose[i];
		}
		GUIBG[player].texture = BG[player];
	}
	
	public void DoKillPlayer(int player, bool flag)
	{
		GUIBG[player].texture = flag ? BGLose[4] : BG[player];
	}
	
	public void DoChangeBackGround(int player, int backGround)
	{
		GUIBG[player].texture = BG[backGround];
	}
	
	public void DoLoadBackGround(int player, Texture backGround)
	{
		GUIBG[player].texture = backGround;
	}
	
	/// <summary>
	/// newOrder needs four entries, each 0-3; each entry picks which player's character face, extra
	/// face and status appear in that slot.
	/// </summary>
	public void DoChangeFace(int[] newOrder)
	{
		for(int i = 0; i < 4; i++)
		{
			facesOrder[i] = newOrder[i];
			GUIFace[i].texture = face[(int)currentPlayers[facesOrder[i]].characterNumber];
			GUIExtraFace[i].texture = extraFace[facesOrder[i]];
			if(englishActive)
			{
				GUIStatus[i].texture = currentPlayers[facesOrder[i]].npcPlayer ? humanStatusEnglish[facesOrder[i]] : npcStatus[facesOrder[i]];
			}
			else
			{
				GUIStatus[i].texture = currentPlayers[facesOrder[i]].npcPlayer ? humanStatusSpanish[facesOrder[i]] : npcStatus[facesOrder[i]];
			}
		}
	}
	
	public void DoLoadFace(Texture myTexture)
	{
		for(int i = 0; i < 4; i++)
		{
			GUIFace[i].texture = myTexture;
		}
	}
	
	public void DoLoadFace(int player, Texture myTexture)
	{
		GUIFace[player].texture = myTexture;
	}
	
	/// <summary>
	/// Starts the glow only when it is not already playing, so repeated calls during a glow do not
	/// restart it.
	/// </summary>
	public void DoAnimateGlow(int pNumber)
	{
		if(!glowAnims[pNumber].isPlaying)
		{
			glowAnims[pNumber].Play("InOut");
		}
	}
	
	public void DoUpdateScore(int player, int score)
	{
		GUIScore[player].text = score.ToString();
	}
	public void DoUpdateTeamScore(int teamNumber, int score)
	{
		// Team numbers map to score slots: team 1 writes slot 0, team 2 writes slot 2, and any
		// other value is used as the slot index itself.
		teamNumber = teamNumber == 1 ? 0 : teamNumber == 2 ? 2 : teamNumber;
		GUIScore[teamNumber].text = score.ToString();
	}
	
	/// <summary>
	/// The alarm swaps the fill to texture 2 with cap 5 and starts the shake; turning it off
	/// returns to texture 1 with cap 4 and stops the shake.
	/// </summary>
	public void DoAlarmClock(bool flag)
	{
		if(flag)
		{
			doShake = true;
			barIndex = 2;
		}
		else
		{
			barIndex = 1;
			doShake = false;
		}
	}
	
	public bool IsHUDReady()
	{
		return filledReferences;
	}
	
	// The cup's board: the instructions after its intro, the HUD animation around a double message, the minigame after it
	public void ActivateHUDIntro()
	{
		(FindObjectOfType(typeof(TournamentGameManager)) as TournamentGameManager).LaunchInstructions();
	}
	
	/// <summary>
	/// Both begin and end actions start the same animation coroutine on GUIAnimation.
	/// </summary>
	public void AddBeginAction()
	{
		StartCoroutine(GUIAnimation.PlayAnimation());
	}
	
	public void AddEndAction()
	{
		StartCoroutine(GUIAnimation.PlayAnimation());
	}
	
	/// <summary>
	/// Sets the launch flag on the first TournamentGameManager found in the scene.
	/// </summary>
	public void PlayMiniGame()
	{
		(FindObjectOfType(typeof(TournamentGameManager)) as TournamentGameManager).launchMiniGame = true;
	}
	
	/// <summary>
	/// englishActive starts true and is cleared for any language other than the two English
	/// options; it is read only when status textures are assigned, so it must be set before
	/// DoInitializeHUD runs.
	/// </summary>
	private void ChangeLanguageProps()
	{
		optionsData = gameOptions.getOptionsData();
		if(optionsData.language != LanguageOptions.English && optionsData.language != LanguageOptions.English_French)
			englishActive = false;
		
	}
}
