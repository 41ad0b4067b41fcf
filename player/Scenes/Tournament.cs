// The cup's board: its 53 squares in a ring with a place for each player on each, the four pawns by character,
// the snakes' ways, the dice and the starting dice, the camera and its end path, toys, medals, the board HUD, the
// instructions and the fireworks of the end.
using System;
using UnityEngine;

namespace Scenes
{
	public static class Tournament
	{
		static readonly string[] Names = { "Chavo", "Quico", "Nono", "Popis" };

		static Vector3 Square(int n) { float a = n * Mathf.PI * 2f / 53f; return new Vector3(8f * Mathf.Cos(a), 0f, 8f * Mathf.Sin(a)); }

		public static void Build()
		{
			Frame.Build();
			Camera cam = Camera.main;
			CommonHUD common = (CommonHUD)GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD));
			common.GUIAnimation = Kit.Add<MakeAnim>(Kit.Anim(Kit.Go("HUDAnimation"), "Intro", 0.3f, "Outro", 0.3f).gameObject);
			cam.transform.position = new Vector3(0f, 9f, -14f);
			GameObject manager = Kit.Go("TournamentGameManager");
			TournamentAudioContainer audio = Kit.Add<TournamentAudioContainer>(manager);
			foreach (var f in typeof(TournamentAudioContainer).GetFields())
				if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Kit.Clip(f.Name));
			audio.ready = new AudioClip[4]; audio.lose = new AudioClip[4]; audio.win = new AudioClip[4];
			TournamentGameManager game = Kit.Add<TournamentGameManager>(manager);
			Kit.Add<TournamentLoadSoundBundles>(manager);
			game.nextThrowCheat = -1;

			// The squares: gameSquares[n] is "Tablero_Point" n+1; each square has a place for each player
			Transform board = Kit.Go("AttachPointsTablero").transform, places = Kit.Go("AttachPoints").transform;
			game.gameSquares = new Transform[53];
			for (int n = 0; n < 53; n++)
			{
				game.gameSquares[n] = Kit.Go("Tablero_Point" + (n + 1), board).transform;
				game.gameSquares[n].position = Square(n);
				for (int p = 0; p < 4; p++)
					Kit.Go("casillasTop" + n + "_AttachPoint0" + p, places).transform.position = Square(n) + new Vector3(p % 2 * 0.4f - 0.2f, 0f, p / 2 * 0.4f - 0.2f);
			}
			// The snakes (19, 31, 36, 49 down to 14, 26, 28, 5): three points each
			int[,] snakes = { { 19, 14 }, { 31, 26 }, { 36, 28 }, { 49, 5 } };
			game.snakeWayPoints = new Transform[4];
			for (int s = 0; s < 4; s++)
			{
				game.snakeWayPoints[s] = Kit.Go("SnakeWay" + s).transform;
				for (int i = 1; i <= 3; i++)
					Kit.Go("" + i, game.snakeWayPoints[s]).transform.position = Vector3.Lerp(Square(snakes[s, 0]), Square(snakes[s, 1]), i / 4f) + Vector3.up;
			}

			// The camera follows a helper over the squares
			TournamentCamera camera = Kit.Add<TournamentCamera>(cam.gameObject);
			camera.helper = Kit.Go("CameraHelper", typeof(CharacterController), typeof(MoveController)).transform;
			camera.moveControl = (MoveController)camera.helper.GetComponent(typeof(MoveController));
			camera.cameraOffset = new Vector3(0f, -4f, 5f);
			game.cameraControl = camera;
			game.target = Kit.Go("BoardCenter").transform;
			game.cameraPath = new Transform[3];
			for (int i = 0; i < 3; i++)
				(game.cameraPath[i] = Kit.Go("CameraPath" + i).transform).position = new Vector3(10f - i * 10f, 6f + i * 2f, -12f);

			// The pawns by character, each with its character model
			game.players = new TournamentPlayer[4];
			game.initialPositions = new Vector3[4];
			game.toysObjects = new TournamentToy[4];
			for (int c = 0; c < 4; c++)
			{
				game.initialPositions[c] = Square(0) + new Vector3(1f + c * 0.4f, 0f, -1f);
				TournamentPlayer pawn = Kit.Add<TournamentPlayer>(Kit.Go("Pawn" + Names[c]));
				pawn.character = (TournamentPlayer.Characters)c;
				GameObject model = Kit.Go(Names[c], typeof(MeshRenderer));
				Kit.Anim(model, "IdleWait", 1f, "Run", 0.5f, "IdleSit", 1f);
				TournamentCharacterController chara = Kit.Add<TournamentCharacterController>(model);
				chara.charRender = model.renderer;
				chara.gameCamera = camera;
				chara.thisPlayer = pawn;
				pawn.characterObject = chara;
				game.players[c] = pawn;

				TournamentToy toy = Kit.Add<TournamentToy>(Kit.Go("Toy" + Names[c]));
				for (int k = 0; k < 2; k++)
				{
					toy.toyPieces[k] = Kit.Go("Toy" + Names[c] + "Piece" + k, toy.transform);
					toy.toyPieces[k].transform.position = new Vector3(0f, -20f, 0f);
					Kit.Anim(Kit.Go("Piece", toy.toyPieces[k].transform), "Intro", 1f);
				}
				toy.myConfetti = Kit.Add<TitleScreenParticles>(Kit.Go("Confetti" + Names[c]));
				toy.myConfetti.emitters = new ParticleEmitter[] { Kit.Add<ParticleEmitter>(toy.myConfetti.gameObject) };
				toy.myConfetti.emitters[0].emit = false;
				game.toysObjects[c] = toy;
			}

			// The dice, moved by its parent, and the starting dice
			GameObject diceMover = Kit.Go("DiceMover");
			diceMover.transform.position = new Vector3(0f, -10f, 0f);
			game.dice = Kit.Add<TournamentDice>(Kit.Go("Dice", diceMover.transform));
			game.dice.diceSounds = Kit.Clips("DiceEnter", "DiceRoll", "DiceHit");
			game.startDice = Kit.Add<TournamentStartDice>(Kit.Go("StartDice"));
			game.startDice.transform.position = new Vector3(0f, 1f, 0f);

			game.medal = Kit.Prefab("Medal", typeof(MeshRenderer));
			game.medalThrow = Kit.Prefab("MedalThrow", typeof(MeshRenderer));
			game.medalThrowEffect = Kit.Prefab("ManyMedalParticles", typeof(ParticleEmitter));
			game.fireworks = Kit.Add<InstantiateFireworks>(Kit.Go("Fireworks"));
			game.fireworks.firework = Kit.Prefab("Firework", typeof(ParticleEmitter));
			game.fireworks.gameObject.active = false;
			game.fadeOut = Kit.Go("FadeOut", typeof(GUITexture));
			game.fadeOut.guiTexture.texture = Kit.Tex("FadeOut");
			game.fadeOut.active = false;

			// The instructions: a board that comes in and goes out, with the page on it
			game.instructions = Kit.Anim(Kit.Go("Instructions"), "Intro", 1f, "Out", 1f);
			game.instructionTextures = Kit.GuiTex("InstructionsPage", null, 0.5f, 0.5f, new Rect(-256f, -192f, 512f, 384f));

			// The board HUD: a toy and the medal counts for each player
			TournamentHUD hud = Kit.Add<TournamentHUD>(Kit.Go("TournamentHUD"));
			hud.manager = game;
			hud.gameCamera = camera;
			hud.startDice = game.startDice.transform;
			game.gameHUD = hud;
			for (int t = 0; t < 16; t++)
				hud.toysTextures[t] = Kit.Tex("Toy" + Names[t / 3 % 4] + (t % 3));
			for (int p = 0; p < 4; p++)
			{
				hud.toysHUD[p] = Kit.GuiTex("ToyHUD" + p, null, 0.1f + p * 0.25f, 0.9f, new Rect(-32f, -32f, 64f, 64f));
				hud.toysHUD[p].enabled = false;
				hud.medals[p] = Kit.GuiTex("Medals" + p, "Medals", 0.1f + p * 0.25f, 0.8f, new Rect(-48f, -16f, 96f, 32f));
				hud.medals[p].enabled = false;
				for (int k = 0; k < 3; k++)
				{
					hud.medalCount[p * 3 + k] = Kit.GuiText("MedalCount" + p + k, 0.05f + p * 0.25f + k * 0.05f, 0.75f);
					hud.medalCount[p * 3 + k].enabled = false;
				}
			}
		}
	}
}
