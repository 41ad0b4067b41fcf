// Dardos: Profesor Jirafales' board turns at z 0 facing the camera; 20 coloured balloons (4 by 5) and the special one
// in the middle hang in front of it; the players throw from under the camera, one dart in flight each.
using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// Builds the darts minigame: the shared frame, the turning board with 21 balloons on it, the
	/// game master, the game state and four throwers sharing one dart prefab.
	/// </summary>
	public static class Dardos
	{
		public static void Build()
		{
			// Uses a countdown clock with a 60 s limit and 10 s of danger. Frame.Build also
			// creates the main camera, so the Find on the next line depends on it running first.
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 60f, 10f);
			GameObject.Find("Main Camera").transform.position = new Vector3(0, 1.2f, -10);
			Kit.Add<AudioSource>(hud.gameObject);
			// This is a second TimerManager, on the HUD object. gameState.gameTimer further down
			// points at this one, not at the "TimerManager" object that Frame.Build makes.
			TimerManager timer = Kit.Add<TimerManager>(hud.gameObject);
			timer.Limit = 60f;
			timer.DangerTimer = 10f;
			timer.DangerSound = Kit.Clip("snd_danger");

			// The box is 7 by 7 and 0.2 deep, centred at y 1. It covers the whole balloon grid,
			// which spans x -3..3 and y -2.4..2.4.
			GameObject boardObject = Kit.Go("Board", typeof(BoxCollider), typeof(DardosBoard));
			((BoxCollider)boardObject.collider).size = new Vector3(7, 7, 0.2f);
			boardObject.transform.position = new Vector3(0, 1, 0);
			Kit.Anim(boardObject, "Intro", 1f);
			DardosBoard board = (DardosBoard)boardObject.GetComponent(typeof(DardosBoard));
			// Every balloon and the special-balloon spawner are made under this point. It sits at
			// the board's own origin, so they follow the board's transform.
			board.rotationPoint = Kit.Go("RotationPoint", boardObject.transform).transform;
			board.rotationPoint.localPosition = Vector3.zero;

			// balloons: ballonColor is the player number of the colour; the special one is worth 5
			string[] colours = { "azul", "rojo", "verde", "amarillo" };
			for (int i = 0; i < 20; i++)
			{
				// Each row shifts the colour sequence by one. Row 0 is azul, rojo, verde,
				// amarillo, and row 1 starts at rojo. For example, i = 5 gives (1 + 1) % 4 = 2,
				// which is verde. Every row holds each colour once, but with five rows each column
				// repeats its bottom colour at the top.
				int colour = (i % 4 + i / 4) % 4;
				// Columns fall at x -3, -1, 1, 3 and rows at y -2.4 to 2.4 in steps of 1.2, 0.5 in
				// front of the board. For example, i = 13 is column 1, row 3, giving (-1, 1.2,
				// -0.5).
				Vector3 at = new Vector3(-3f + 2f * (i % 4), -2.4f + 1.2f * (i / 4), -0.5f);
				Balloon("globo_" + colours[colour] + "_" + (i + 1), colour + 1, at, board.rotationPoint);
			}
			// At (0, 0) it sits in the middle row, in the gap between the columns at x -1 and x 1.
			GameObject special = Balloon("GloboEspecial", 5, new Vector3(0, 0, -0.5f), board.rotationPoint);
			special.tag = "Target";
			// This is a parentless copy at the origin made into a prefab. The spawner gets both
			// this copy and the one in the scene.
			GameObject specialPrefab = Balloon("GloboEspecial", 5, Vector3.zero, null);
			specialPrefab.tag = "Target";
			Host.Prefab(specialPrefab);
			DardosNewSpecialBallon newSpecial = Kit.Add<DardosNewSpecialBallon>(Kit.Go("SpecialBalloonSpawner", board.rotationPoint));
			newSpecial.specialBallon = special;
			newSpecial.specialBallonPrefab = specialPrefab;
			newSpecial.timeDelay = 3f;
			newSpecial.specialBallonSFXSound = Kit.Clip("snd_dardos_special");

			GameObject masterObject = Kit.Go("GameMaster", typeof(DardosGameMaster));
			Animation talk = Kit.Anim(masterObject, "Intro", 3f, "Idle", 1f, "Hello", 1.5f, "Hello2", 1.5f, "Hello4", 1.5f, "IntroFinish", 1f);
			talk.playAutomatically = true;
			DardosGameMaster gameMaster = (DardosGameMaster)masterObject.GetComponent(typeof(DardosGameMaster));
			gameMaster.GameHUD = hud;
			gameMaster.Board = board;
			gameMaster.tatataSounds = Kit.Clips("voice_jirafales_tatata01", "voice_jirafales_tatata02");

			GameObject stateObject = Kit.Go("GameState", typeof(DardosGameState));
			DardosGameState gameState = (DardosGameState)stateObject.GetComponent(typeof(DardosGameState));
			gameMaster.GameState = gameState;
			gameState.gameMaster = gameMaster;
			gameState.gameHUDMan = hud;
			gameState.gameTimer = timer;
			gameState.dardosNewSB = newSpecial;
			// The order matches the colours array, so value 1 (azul) maps to index 0 (blue), and
			// so on up to amarillo and yellow.
			gameState.playersColors = new Color[] { Color.blue, Color.red, Color.green, Color.yellow };
			// The clips are intro, loop and end, in that order.
			gameState.gameMusic = new AudioClip[] { Kit.Clip("Dardos_Intro", 2f), Kit.Clip("Dardos_Loop", 20f), Kit.Clip("Dardos_End", 2f) };
			gameState.boardSound = Kit.Clip("snd_dardos_board", 5f);
			gameState.explodeSound = Kit.Clips("snd_dardos_pop01", "snd_dardos_pop02");
			gameState.cpuBoardLimit = new Vector2(0.3f, 0.4f);
			gameState.cpuThrowForce = 2f;

			// One dart prefab serves all four players.
			GameObject dart = Dart();
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(DardosPlayer));
				// The players stand at x -1.5, -0.5, 0.5 and 1.5.
				p.transform.position = new Vector3(-1.5f + i, 0, 0);
				DardosPlayer player = (DardosPlayer)p.GetComponent(typeof(DardosPlayer));
				player.PlayerNumber = i + 1;
				player.defaultDart = dart;
				// gameState.players is not allocated here, so it must already hold at least four
				// entries.
				gameState.players[i] = p;
			}

			Kit.Go("DardosGUIManager", typeof(DardosGUIManager));
			((DardosLoadSoundBundles)Kit.Go("DardosLoadSoundBundles", typeof(DardosLoadSoundBundles)).GetComponent(typeof(DardosLoadSoundBundles))).dardosGameMaster = gameMaster;
		}

		// a balloon: the parent, named with its colour, and the child that the darts touch
		static GameObject Balloon(string name, int value, Vector3 localPosition, Transform parent)
		{
			// The parent is placed relative to its given parent. The toucher child stays at its
			// local origin.
			GameObject holder = Kit.Go(name, parent);
			holder.transform.localPosition = localPosition;
			// The child name swaps the prefix, so "globo_rojo_3" becomes "balloon_rojo_3" and
			// "GloboEspecial" becomes "BalloonEspecial".
			GameObject b = Kit.Go(name.Replace("globo", "balloon").Replace("Globo", "Balloon"), holder.transform, typeof(SphereCollider), typeof(MeshRenderer));
			b.transform.localPosition = Vector3.zero;
			b.tag = "Balloon";
			((SphereCollider)b.collider).radius = 0.35f;
			b.collider.isTrigger = true;
			Kit.Add<DardosBalloon>(b).ballonColor = value;
			return holder;
		}

		static GameObject Dart()
		{
			// The box is 0.1 by 0.1 and 1 long along z, the axis the camera looks down.
			GameObject dart = Kit.Go("Dart", typeof(Rigidbody), typeof(BoxCollider), typeof(DardosDart));
			dart.rigidbody.mass = 0.4f;
			((BoxCollider)dart.collider).size = new Vector3(0.1f, 0.1f, 1f);
			Kit.Go("DartMesh", dart.transform, typeof(MeshRenderer));
			DardosDart d = (DardosDart)dart.GetComponent(typeof(DardosDart));
			d.playerTextures = Kit.Texs("Dart_P1", "Dart_P2", "Dart_P3", "Dart_P4");
			d.DartFixed = Kit.Prefab("DartFixed", typeof(MeshRenderer));
			// All four explosion fields share this single material instance.
			d.blueExplosion = d.redExplosion = d.greenExplosion = d.yellowExplosion = new Material((Shader)null);
			d.explosion = Kit.Prefab("Explosion", typeof(ParticleEmitter), typeof(ParticleAnimator));
			d.explosionFX = Kit.Prefab("ExplosionFX", typeof(MeshRenderer));
			d.scoreElements = new GameObject[12];
			string[] points = { "1", "3", "5" };
			// There are 12 entries, three point values for each of four players. The index is
			// player × 3 + slot, so i = 7 loads "Points3_P3" (7 % 3 = 1 gives "3", and 7 / 3 = 2
			// gives P3).
			for (int i = 0; i < 12; i++) d.scoreElements[i] = Kit.Prefab("Points" + points[i % 3] + "_P" + (i / 3 + 1));
			d.SoundSFX = Kit.Clips("snd_dardos_throw");
			d.baloonSoundSFX = Kit.Clips("snd_dardos_balloon");
			d.deactivateSound = Kit.Clip("snd_dardos_hit");
			return Host.Prefab(dart);
		}
	}
}
