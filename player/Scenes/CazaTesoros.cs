// CazaTesoros: 64 holes on an 8x8 grid, four diggers (their characters instantiated by the game state), Rufino wandering
// between two points, the camera put on a two-point path.
using UnityEngine;

namespace Scenes
{
	public static class CazaTesoros
	{
		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 60f, 10f);

			CazaTesorosSound sound = Kit.Add<CazaTesorosSound>(Kit.Go("CazaTesorosSound"));
			Kit.Go("CazaTesorosLoadSoundBundles", typeof(CazaTesorosLoadSoundBundles));

			GameObject gameStateObject = Kit.Go("GameState", typeof(CazaTesorosGameState));
			CazaTesorosGameState gameState = (CazaTesorosGameState)gameStateObject.GetComponent(typeof(CazaTesorosGameState));
			gameState.hudManager = hud;
			gameState.commonHUD = (CommonHUD)GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD));
			gameState.timerManager = (TimerManager)GameObject.Find("TimerManager").GetComponent(typeof(TimerManager));
			gameState.mainMusic = Kit.Clip("CazaTesoros_Loop", 30f);
			// Two path points: the first at (0, 20, -22), the second 6 lower and 6 nearer at (0,
			// 14, -16).
			for (int i = 0; i < 2; i++)
			{
				gameState.myPathCam[i] = Kit.Go("PathCam" + (i + 1)).transform;
				gameState.myPathCam[i].position = new Vector3(0, 20 - 6 * i, -22 + 6 * i);
			}
			string[] characters = { "Chavo", "Quico", "Nono", "Popis" };
			for (int c = 0; c < 4; c++)
			{
				GameObject character = Kit.Prefab(characters[c]);
				Kit.Anim(character, "Idle", 1f, "Run", 0.6f);
				gameState.charactersPrefab[c] = character.transform;
			}
			Transform[] particles = new Transform[4];
			// All prizes share this one array of four treasure particle prefabs.
			for (int c = 0; c < 4; c++) particles[c] = Kit.Prefab("TreasureParticles" + (c + 1)).transform;
			string[] prizes = { "Nothing", "Coin", "Rubi", "Diamond", "SpecialTreasure" };
			gameState.prizesPrefabs = new Transform[prizes.Length];
			for (int p = 0; p < prizes.Length; p++)
			{
				GameObject prize = Kit.Prefab(prizes[p], typeof(CazaTesorosDestroyTreasure));
				((CazaTesorosDestroyTreasure)prize.GetComponent(typeof(CazaTesorosDestroyTreasure))).particles = particles;
				gameState.prizesPrefabs[p] = prize.transform;
			}
			gameState.particlesPrefab = Kit.Prefab("DigParticles").transform;

			// Three materials with no shader, shared by the dig triggers of all four players.
			Material[] dig = { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
			for (int i = 0; i < 4; i++)
			{
				GameObject player = Kit.Go("Player" + (i + 1), typeof(CharacterController), typeof(MoveController), typeof(CazaTesorosPlayer));
				player.tag = "Player";
				// Players stand on the four corner holes of the grid: 0 at (-8.75, -8.75), 1 at
				// (-8.75, 8.75), 2 at (8.75, -8.75) and 3 at (8.75, 8.75) in x and z.
				player.transform.position = new Vector3(i < 2 ? -8.75f : 8.75f, 1, i % 2 == 0 ? -8.75f : 8.75f);
				MoveController move = (MoveController)player.GetComponent(typeof(MoveController));
				Moves(move, "Idle", 5f);
				// The move controller is marked usable but starts disabled, like the player
				// itself.
				move.enableMoveController = true;
				move.enabled = false;
				((CazaTesorosPlayer)player.GetComponent(typeof(CazaTesorosPlayer))).enabled = false;
				// In Unity a trigger reports contacts only when one of the colliders has a
				// rigidbody; making it kinematic keeps the physics from moving it.
				GameObject trigger = Kit.Go("DigTrigger", player.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(CazaTesorosColliderManager));
				trigger.transform.localPosition = Vector3.zero;
				trigger.rigidbody.isKinematic = true;
				((SphereCollider)trigger.collider).radius = 0.7f;
				trigger.collider.isTrigger = true;
				((CazaTesorosColliderManager)trigger.GetComponent(typeof(CazaTesorosColliderManager))).MaterialDig = dig;
				gameState.players[i] = player;
			}

			for (int x = 0; x < 8; x++)
				for (int z = 0; z < 8; z++)
				{
					// Holes are numbered x * 8 + z + 1, so x 2, z 3 gives Hole20 at (-3.75, 1,
					// -1.25); the grid runs from -8.75 to 8.75 in steps of 2.5.
					GameObject hole = Kit.Go("Hole" + (x * 8 + z + 1), typeof(BoxCollider), typeof(MeshRenderer), typeof(CazaTesorosHole));
					hole.transform.position = new Vector3(-8.75f + 2.5f * x, 1, -8.75f + 2.5f * z);
					((BoxCollider)hole.collider).size = new Vector3(1.5f, 1, 1.5f);
					hole.collider.isTrigger = true;
				}
			Kit.Go("CazaTesorosHoleManager", typeof(CazaTesorosHoleManager));
			GameObject ground = Kit.Go("Ground", typeof(BoxCollider));
			// A box 1 thick centred at y -0.5 puts the ground's top at y 0.
			ground.transform.position = new Vector3(0, -0.5f, 0);
			((BoxCollider)ground.collider).size = new Vector3(40, 1, 40);

			GameObject rufino = Kit.Go("Rufino", typeof(CharacterController), typeof(MoveController), typeof(CazaTesorosGameMaster));
			// Rufino starts at x 0, halfway between his two points at x -10 and x 10 on the same
			// line z -12.
			rufino.transform.position = new Vector3(0, 1, -12);
			MoveController rufinoMove = (MoveController)rufino.GetComponent(typeof(MoveController));
			Moves(rufinoMove, "Idle1", 3f);
			Kit.Anim(Kit.Go("RufinoModel", rufino.transform), "Idle1", 1f, "Idle2", 1.5f, "IdleRisa", 1.2f, "Run", 0.6f);
			CazaTesorosGameMaster master = (CazaTesorosGameMaster)rufino.GetComponent(typeof(CazaTesorosGameMaster));
			for (int i = 0; i < 2; i++)
			{
				master.points[i] = Kit.Go("RufinoPoint" + (i + 1)).transform;
				master.points[i].position = new Vector3(i == 0 ? -10 : 10, 1, -12);
			}
		}

		// Runs along targetDirection, playing "Run"; no special sequence.
		static void Moves(MoveController move, string idle, float speed)
		{
			move.targetMode = TargetMode.TargetDirection;
			move.idleSequence = idle;
			move.runSequence = "Run";
			// The chained assignment sets both names to an empty string.
			move.otherSequence = move.animationStopName = "";
			move.runTopSpeed = speed;
		}
	}
}
