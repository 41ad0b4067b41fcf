// "Sillas": musical chairs with flying chairs. While the music plays the chairs wander over the nodes of "NodeManager";
// when it stops they land and a player within 13 units of a free chair sits on it; three rounds.
using UnityEngine;

namespace Scenes
{
	public static class Sillas
	{
		public static void Build()
		{
			// Frame.Build's HudManager is kept and handed to the game state at the end.
			HudManager hud = Frame.Build();
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			// FindObjectOfType gives null if no AudioManager exists. The chairs, players and game
			// state all receive this same reference.
			AudioManager audio = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			// This finds the camera by the exact object name "Main Camera", not by the MainCamera
			// tag.
			Camera cam = GameObject.Find("Main Camera").camera;
			cam.transform.position = new Vector3(0, 60, -70);
			SillasCameraController camera = Kit.Add<SillasCameraController>(cam.gameObject);
			camera.speed = 5f; camera.maxMovement = 10f; camera.maxAngle = 20f;
			camera.movementDirection = new Vector3(0, -1, 1);
			camera.minPlayerDistance = 10f; camera.maxPlayerDistance = 60f;

			// the nodes the chairs wander over: a grid of 15 units
			SillasNodeManager nodes = Kit.Add<SillasNodeManager>(Kit.Go("NodeManager"));
			// n indexes punto in x-outer, z-inner order, so punto must already hold one slot per
			// grid point. nodeDelta must be positive or the loops never end. The minNodeYPosition
			// and maxNodeYPosition bounds feed the z coordinate, and every node sits at y 0.
			int n = 0;
			for (int x = nodes.minNodeXPosition; x <= nodes.maxNodeXPosition; x += nodes.nodeDelta)
				for (int z = nodes.minNodeYPosition; z <= nodes.maxNodeYPosition; z += nodes.nodeDelta)
					nodes.punto[n++] = new Vector3(x, 0, z);

			GameObject floor = Kit.Go("Floor", typeof(BoxCollider));
			// The 10-unit-high box centred at y -5 spans -10 to 0, so its top face is the ground
			// at y 0.
			floor.transform.position = new Vector3(0, -5, 0);
			((BoxCollider)floor.collider).size = new Vector3(400, 10, 400);

			GameObject dust = Kit.Prefab("Dust", typeof(ParticleEmitter), typeof(SillasSelfDestruct));
			GameObject landing = Kit.Prefab("LandingEffect", typeof(ParticleEmitter), typeof(SillasSelfDestruct));
			// The stars prefab is passed on as a Transform; all three effect prefabs carry
			// SillasSelfDestruct.
			Transform stars = Kit.Prefab("GoodChairParticles", typeof(ParticleEmitter), typeof(SillasSelfDestruct)).transform;

			// Clotilde, who makes the chairs fly, and her hypno spiral
			GameObject master = Kit.Go("GameMaster");
			master.transform.position = new Vector3(0, 0, 80);
			Kit.Anim(master, "Magic", 2f, "Idle", 2f);
			SillasGameMaster gameMaster = Kit.Add<SillasGameMaster>(master);
			// The magic emitter is a child of the master, so it moves with Clotilde.
			gameMaster.magic = (ParticleEmitter)Kit.Go("Magic", master.transform, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
			Kit.Add<SillasHypnoRotate>(Kit.Go("Hypno", typeof(MeshRenderer))).myReference = master.transform;

			// four chairs, the last one fake
			Vector3[] chairAt = { new Vector3(-20, 0, -20), new Vector3(20, 0, -20), new Vector3(-20, 0, 20), new Vector3(20, 0, 20) };
			for (int i = 0; i < 4; i++)
			{
				GameObject c = Kit.Go("Chair" + (i + 1), typeof(CharacterController));
				c.transform.position = chairAt[i];
				MoveController move = Kit.Add<MoveController>(c);
				move.targetMode = TargetMode.TargetPoint;
				move.currentMovementType = MovementType.Running;
				Kit.Go("Model", c.transform, typeof(MeshRenderer));
				SillasChair chair = Kit.Add<SillasChair>(c);
				chair.audioManager = audio;
				chair.landingSounds = Kit.Clips("snd_sillas_landing01", "snd_sillas_landing02");
				chair.takeOffSounds = Kit.Clips("snd_sillas_takeoff01", "snd_sillas_takeoff02");
				chair.LandingEffect = landing;
				chair.owner = "";
				// For i = 0 to 2 the chair is real; only i = 3, Chair4, gets false.
				chair.real = i < 3;
				Kit.Add<SillasChangeTarget>(c);
				// Each shadow is a separate root object that is linked to its chair through
				// tarPos, not parented under it.
				Kit.Add<SillasShadowFollow>(Kit.Go("Shadow" + (i + 1), typeof(MeshRenderer))).tarPos = c.transform;
			}

			// the four players, under the holder that the camera watches
			Transform holder = Kit.Go("Players").transform;
			camera.playerHolder = holder;
			// The players start at the corners of a 10 × 10 square, inside the square of chairs.
			Vector3[] playerAt = { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) };
			SillasPlayer[] players = new SillasPlayer[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), holder, typeof(CharacterController));
				p.transform.position = playerAt[i];
				((CharacterController)p.collider).center = new Vector3(0, 1, 0);
				MoveController move = Kit.Add<MoveController>(p);
				move.runTopSpeed = 15f;
				move.idleSequence = "IdleWait";
				move.runSequence = "Run";
				move.enableMoveController = true;
				Kit.Anim(Kit.Go("Model", p.transform), "IdleWait", 1f, "Run", 0.6f, "jump", 0.5f, "airJump", 0.5f, "fall", 0.5f, "idleSit", 1f, "standUp", 0.8f);
				SillasPlayer player = Kit.Add<SillasPlayer>(p);
				// playerNumber runs 0 to 3, matching the index in the players array handed to the
				// game state.
				player.playerNumber = i;
				player.audioManager = audio;
				player.goodChairParticles = stars;
				Kit.Add<SillasTarget>(Kit.Go("Target" + (i + 1), typeof(MeshRenderer))).player = p.transform;
				players[i] = player;
			}

			// the "next round" banner
			GameObject rounds = Kit.Go("Rounds");
			Kit.Anim(rounds, "Intro", 0.5f, "Outro", 0.5f);
			// RoundsManager goes on the banner's GUITexture object, whose parent "Rounds" holds
			// the Intro and Outro clips.
			RoundsManager roundsManager = Kit.Add<RoundsManager>(Kit.GuiTex("RoundTitle", null, 0.5f, 0.6f, new Rect(-160, -32, 320, 64), rounds.transform).gameObject);
			roundsManager.siguienteRonda = Kit.Tex("SiguienteRonda"); roundsManager.rondaFinal = Kit.Tex("RondaFinal");
			roundsManager.nextRound = Kit.Tex("NextRound"); roundsManager.finalRound = Kit.Tex("FinalRound");
			roundsManager.proximaRodada = Kit.Tex("ProximaRodada"); roundsManager.rodadaFinal = Kit.Tex("RodadaFinal");

			SillasGameState state = Kit.Add<SillasGameState>(Kit.Go("GameState"));
			state.gameMaster = gameMaster;
			state.players = players;
			// sparcles is a one-element array holding a freshly made emitter.
			state.sparcles = new ParticleEmitter[] { (ParticleEmitter)Kit.Go("Sparcles", typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter)) };
			state.audioManager = audio;
			state.roundsManager = roundsManager;
			state.hudManager = hud;
			state.musicLoop = Kit.Clip("mus_sillas_loop", 20f);
			state.musicStop = Kit.Clip("snd_sillas_music_stop");
			// roundSounds keeps four null entries.
			state.roundSounds = new AudioClip[4];
			state.magicSound = Kit.Clip("snd_sillas_magic");
			state.dust = dust;
			state.EnableWiiControl = true;
			state.myGUI = common;
			state.sittingSounds = Kit.Clips("snd_sillas_sit01", "snd_sillas_sit02");
			state.correctChairSound = Kit.Clip("snd_sillas_correct");
			// The sound-bundle loader is created last, after every holder of clips already exists.
			Kit.Go("SillasLoadSoundBundles", typeof(SillasLoadSoundBundles));
		}
	}
}
