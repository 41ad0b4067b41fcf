// The title screen: press A, Free / Cup / Options, the cup's size, the options and the character selection, with the
// camera's moves, the wooden sign, the four characters and Don Ramon, and the shields "0".."3" that the remotes point at.
using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// Builds the title scene: the camera, five shields with characters, the runners, the GUI and
	/// the props. It then hands all of them to the selection and language managers.
	/// </summary>
	public static class TitleScreen
	{
		/// <summary>
		/// The order Chavo, Quico, Nono, Popis is the index shared by the shields, runners, targets
		/// and the language manager's fields.
		/// </summary>
		static readonly string[] s_Characters = { "Chavo", "Quico", "Nono", "Popis" };

		public static void Build()
		{
			Camera cam = Kit.MainCamera();
			cam.transform.position = new Vector3(0, 1, -10);
			Animation camAnim = Kit.Anim(cam.gameObject, "PrincipalLoop", 4f, "SelectionLoop", 4f, "PrincipalToSelection", 1.5f, "SelectionToPrincipal", 1.5f, "SelectionToBarrel", 1.5f);
			// Only the two idle loops repeat; the three transitions play once.
			camAnim["PrincipalLoop"].wrapMode = camAnim["SelectionLoop"].wrapMode = WrapMode.Loop;

			FaceChanger faces = Kit.Add<FaceChanger>(Kit.Go("FaceChanger"));
			TitleScreenPlayer[] players = new TitleScreenPlayer[4];
			Transform[] targets = new Transform[4], places = new Transform[4];
			TitleScreenShield[] shields = new TitleScreenShield[4];
			for (int i = 0; i < 4; i++)
			{
				// faceMaterials is indexed, not assigned, so FaceChanger must already give it at
				// least four slots.
				faces.faceMaterials[i] = new Material((Shader)null);
				// the shield the remotes point at, with the character standing on it
				GameObject shield = Kit.Go(i.ToString(), typeof(BoxCollider));
				// Shields stand at x -3, -1, 1 and 3, one unit up.
				shield.transform.position = new Vector3(-3f + 2f * i, 1f, 0f);
				((BoxCollider)shield.collider).size = new Vector3(1.5f, 2f, 0.5f);
				shields[i] = Kit.Add<TitleScreenShield>(shield);
				// The child "ChavoSelected" (and so on) starts in a looping IdleWait, with
				// HappyLoop kept for later.
				shields[i].playerAnimation = Kit.Anim(Kit.Go(s_Characters[i] + "Selected", shield.transform), "IdleWait", 2f, "HappyLoop", 1.5f);
				shields[i].playerAnimation["IdleWait"].wrapMode = WrapMode.Loop;
				shields[i].playerAnimation.Play("IdleWait");
				places[i] = shield.transform;
				// The four player targets are created but not positioned here.
				targets[i] = Kit.Go("Player" + (i + 1) + "Target").transform;
				players[i] = Runner(s_Characters[i], i, PlayerBehavior.Nomad);
			}
			// the characters start before the screen's manager, which sets them going
			TitleScreenPlayer ramon = Runner("DonRamon", 4, PlayerBehavior.None);

			// the buttons and labels start before the screen's manager, which hides them
			GameObject go = Kit.Go("SelectionScreen", typeof(AudioSource));
			Transform t = Kit.Go("SelectionScreenGUI").transform;
			// The order of this array is the order of the assignments to m below: b[0] is Free,
			// b[9] is BigCup.
			CommonButtonBehavior[] b = { Button("FreeButton", 0.5f, 0.6f, t), Button("CupButton", 0.5f, 0.45f, t), Button("OptionsButton", 0.5f, 0.3f, t),
				Button("NextButton", 0.85f, 0.1f, t), Button("BackButton", 0.15f, 0.1f, t), Button("CreditsButton", 0.5f, 0.25f, t),
				Button("LanguageMinusButton", 0.35f, 0.7f, t), Button("LanguagePlusButton", 0.65f, 0.7f, t),
				Button("SmallCupButton", 0.3f, 0.5f, t), Button("BigCupButton", 0.7f, 0.5f, t) };
			// The music bar sits at top 0.40 and the effects bar at 0.55.
			CommonBarBehavior music = Bar("MusicBar", 0.40f, t), fx = Bar("FXBar", 0.55f, t);
			SelectionScreenManager m = Kit.Add<SelectionScreenManager>(go);
			// The language manager shares the object, and so the AudioSource, with the screen
			// manager.
			SelectionScreenLanguageManager l = Kit.Add<SelectionScreenLanguageManager>(go);
			m.buttonFreeMode = b[0]; m.buttonTournamentMode = b[1]; m.buttonOptions = b[2]; m.buttonNext = b[3]; m.buttonBack = b[4];
			m.buttonCredits = b[5]; m.buttonMinusLanguage = b[6]; m.buttonPlusLanguage = b[7]; m.buttonSmallCup = b[8]; m.buttonBigCup = b[9];
			m.musicVolumeBar = music;
			m.fxVolumeBar = fx;
			m.cameraAnimation = camAnim;
			m.musicSource = go.audio;
			// The title music comes from the SelectionScreen's own AudioSource and loops.
			m.musicSource.clip = Kit.Clip("music_titlescreen", 60f);
			m.musicSource.loop = true;
			m.whooshSnd = Kit.Clip("fx_whoosh");
			m.t_Cursor = Kit.Tex("Cursor");
			// Each label is shared by both managers through chained assignment.
			l.titleLabel = m.guiTextureTitle = Label("TitleLabel", 0.5f, 0.75f, t);
			l.pressALabel = m.guiTexturePressA = Label("PressALabel", 0.5f, 0.25f, t);
			l.charSelectionLabel = m.guiTextureCharSelection = Label("CharSelectionLabel", 0.5f, 0.9f, t);
			l.cupSelectionLabel = m.guiTextureCupSelection = Label("CupSelectionLabel", 0.5f, 0.8f, t);
			// The language label and the cup label use the same spot, (0.5, 0.8).
			l.languageLabel = m.guiTextureLanguage = Label("LanguageLabel", 0.5f, 0.8f, t);
			l.musicLabel = m.guiTextureMusicVolume = Label("MusicLabel", 0.3f, 0.55f, t);
			l.fxLabel = m.guiTextureFXVolume = Label("FXLabel", 0.3f, 0.4f, t);
			l.flagLabel = m.guiTextureFlag = Label("FlagLabel", 0.5f, 0.7f, t);

			m.woodenSignAnimation = Kit.Anim(Kit.Go("WoodenSign"), "Intro", 0.5f, "Out", 0.5f, "LoopIn", 2f);
			// Only LoopIn repeats; Intro and Out play once.
			m.woodenSignAnimation["LoopIn"].wrapMode = WrapMode.Loop;
			GameObject ball = Kit.Go("Ball", typeof(MeshRenderer), typeof(SphereCollider), typeof(TitleScreenBall));
			((TitleScreenBall)ball.GetComponent(typeof(TitleScreenBall))).sndBall = Kit.Clip("fx_ball");
			m.ballAnimation = Kit.Anim(ball, "Take 001", 3f);
			m.alphaPlaneSign = Plane("AlphaPlaneSign");
			m.alphaPlanePlayers = Plane("AlphaPlanePlayers");
			m.alphaPlaneBarrel = Plane("AlphaPlaneBarrel");
			m.fadeCredits = Plane("FadeCredits");
			// The credits fade starts inactive.
			m.fadeCredits.active = false;
			m.smallRenderer = Plane("SmallCup").renderer;
			m.bigRenderer = Plane("BigCup").renderer;
			// The sun exists only for its rotation script; no reference is kept.
			Kit.Go("Sun", typeof(MeshRenderer), typeof(TitleScreenRotation));

			m.playersScripts = players;
			m.playersTarget = targets;
			// The characters' places are the shield transforms, so each runner's place and its
			// shield line up by index.
			m.characters = places;
			// The language manager's per-character fields take the shields, not the runners.
			l.chavoTitleScreenPlayer = shields[0]; l.quicoTitleScreenPlayer = shields[1];
			l.nonoTitleScreenPlayer = shields[2]; l.popisTitleScreenPlayer = shields[3];
			m.npcScript = l.donRamonTitleScreenPlayer = ramon;
			// This swaps the empty sounds array that Runner gave Don Ramon for one with two empty
			// slots.
			m.npcScript.fxSounds = new AudioClip[2];
		}

		// A character that trots around the yard and runs to its place when A is pressed.
		static TitleScreenPlayer Runner(string name, int i, PlayerBehavior behaviour)
		{
			// Runner i starts at x -4 + 2i, z 5. Chavo starts at (-4, 0, 5).
			GameObject go = Kit.Go(name);
			go.transform.position = new Vector3(-4f + 2f * i, 0, 5f);
			Kit.Anim(Kit.Go(name + "Model", go.transform), "Trot", 1f, "Walk", 1f, "Run", 1f, "IdleWait", 2f, "SadLoop", 2f, "HappyLoop", 2f, "Hello", 2f);
			TitleScreenPlayer p = Kit.Add<TitleScreenPlayer>(go);
			p.myBehavior = behaviour;
			p.myPath = new Transform[] { Kit.Go(name + "Path1").transform, Kit.Go(name + "Path2").transform, Kit.Go(name + "Path3").transform };
			// Each path step moves one unit right and one unit nearer. Chavo's path goes (-4,0,5),
			// (-3,0,4), (-2,0,3).
			for (int k = 0; k < 3; k++) p.myPath[k].position = new Vector3(-4f + 2f * i + k, 0, 5f - k);
			p.finalDestination = Kit.Go(name + "Place").transform;
			// The place at x -3 + 2i, z 1 stands in front of shield i at x -3 + 2i.
			p.finalDestination.position = new Vector3(-3f + 2f * i, 0, 1f);
			p.fxSounds = new AudioClip[0];
			return p;
		}

		/// <summary>
		/// A 160 x 40 button centred on the given screen point, with hover and click sounds.
		/// </summary>
		static CommonButtonBehavior Button(string name, float x, float y, Transform parent)
		{
			CommonButtonBehavior b = Kit.Button(name, null, x, y, new Rect(-80, -20, 160, 40), parent);
			b.sndOver = Kit.Clip("fx_button_over");
			b.sndClick = Kit.Clip("fx_button_click");
			return b;
		}

		static GUITexture Label(string name, float x, float y, Transform parent)
		{
			// Labels are 256 x 48, centred on the given point, with no texture.
			return Kit.GuiTex(name, null, x, y, new Rect(-128, -24, 256, 48), parent);
		}

		static CommonBarBehavior Bar(string name, float top, Transform parent)
		{
			CommonBarBehavior b = Kit.Add<CommonBarBehavior>(Kit.Go(name, parent));
			b.myGUISkin = new GUISkin();
			b.minValue = 0; b.maxValue = 1;
			// Each bar uses the same layout for normal and wide screens: left 0.45, width 0.4,
			// height 0.05, on a 0 to 1 scale.
			b.leftScreenPos = b.leftScreenPosWide = 0.45f;
			b.topScreenPos = b.topScreenPosWide = top;
			b.widthValue = b.widthValueWide = 0.4f;
			b.heightValue = b.heightValueWide = 0.05f;
			return b;
		}

		static GameObject Plane(string name)
		{
			GameObject go = Kit.Go(name, typeof(MeshRenderer));
			// Each plane gets its own material, built with a null shader.
			go.renderer.material = new Material((Shader)null);
			return go;
		}
	}
}
