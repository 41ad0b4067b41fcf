// "GuerraGlobos": a yard with four bases in its corners (covers that close while they shuffle), four players who carry
// two water balloons on their back, Rufino in the middle and the camera flying in from above.
using UnityEngine;

namespace Scenes
{
	public static class GuerraGlobos
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();
			// The camera is placed high at (0, 30, -20) with its GGlobosCameraController switched
			// off. An object named Main Camera must already exist for Find to succeed.
			GameObject.Find("Main Camera").transform.position = new Vector3(0f, 30f, -20f);
			Kit.Add<GGlobosCameraController>(GameObject.Find("Main Camera")).enabled = false;
			AudioManager audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));

			GGlobosAudioClips clips = Kit.Add<GGlobosAudioClips>(Kit.Go("AudioClips"));
			clips.audioClipArray = Kit.Clips("snd_alarm", "snd_covers", "snd_pick_ballons");
			clips.audioClipSFXStealing = Kit.Clips("snd_stealing01", "snd_stealing02", "snd_stealing03");
			clips.audioClipSPKRewards = Kit.Clip("spk_reward");
			clips.audioClipNinosVoices = new AudioClip[2];
			clips.audioClipGameMasterVoices = new AudioClip[4];
			Kit.Go("LoadSoundBundles", typeof(GGlobosLoadSoundBundles));

			// The floor's top face is at y = 0, and its 60 by 60 area reaches past the bases,
			// which sit 12 from the middle on each axis.
			Kit.Go("Floor", typeof(BoxCollider)).transform.position = new Vector3(0f, -0.5f, 0f);
			((BoxCollider)GameObject.Find("Floor").collider).size = new Vector3(60f, 1f, 60f);

			GGlobosGameState state = Kit.Add<GGlobosGameState>(Kit.Go("GameState"));
			state.hudManagerCtrl = hud;
			state.timeManager = (TimerManager)GameObject.Find("TimerManager").GetComponent(typeof(TimerManager));
			state.audioManager = audioManager;
			state.audioClips = clips;
			state.gameMusic = new AudioClip[] { Kit.Clip("mus_guerra_globos", 30f) };
			// One flag per player, all false at the start.
			state.damagedPlayers = new bool[4];

			// Rufino
			GameObject master = Kit.Go("Rufino");
			Kit.Anim(Kit.Go("Model", master.transform), "Idle1", 2f, "Idle2", 2f, "IdleRisa", 2f);
			state.gameMaster = Kit.Add<GGlobosGameMaster>(master);
			state.gameMaster.audioClips = clips;
			state.gameMaster.audioManager = audioManager;

			// the alarm and the covers of the bases
			GameObject alarm = Kit.Go("Alarm");
			state.alarmAnimation = Kit.Anim(alarm, "alarma", 1f);
			// A single Animation on one CoverBases object holds the close and open clips for all
			// four bases together.
			state.coverBaseContainer = new Animation[] { Kit.Anim(Kit.Go("CoverBases"), "CloseCoverBase", 0.5f, "OpenCoverBase", 0.5f) };

			// the bases ("Base1".."Base4": the player's number at index 4), their containers and balloon samples
			state.playerBases = new Transform[4];
			state.PlayerContainers = new Transform[4];
			state.PlayerBallonsContainers = new Transform[4];
			state.ballosSamples = new Transform[8];
			state.ballonMaterial = new Material[4];
			Vector3[] corners = { new Vector3(-12f, 0f, 12f), new Vector3(12f, 0f, 12f), new Vector3(12f, 0f, -12f), new Vector3(-12f, 0f, -12f) };
			for (int i = 0; i < 4; i++)
			{
				// Each base is a 4 by 2 by 4 trigger at its corner, so a player entering it is
				// reported without being blocked.
				GameObject b = Kit.Go("Base" + (i + 1), typeof(BoxCollider));
				b.transform.position = corners[i];
				b.collider.isTrigger = true;
				((BoxCollider)b.collider).size = new Vector3(4f, 2f, 4f);
				Kit.Add<GGlobosBaseCollider>(b);
				state.playerBases[i] = b.transform;
				state.PlayerContainers[i] = Painted("Container" + (i + 1), corners[i]);
				state.PlayerBallonsContainers[i] = Painted("BallonsContainer" + (i + 1), corners[i]);
				// Each base has two samples: base i takes entries 2i and 2i + 1, so Base3 has
				// samples 4 and 5. Containers and samples all start at the base's corner.
				state.ballosSamples[2 * i] = Painted("BallonSample" + (2 * i), corners[i]);
				state.ballosSamples[2 * i + 1] = Painted("BallonSample" + (2 * i + 1), corners[i]);
				// One material per base, named Ballon1 to Ballon4 after the base's number.
				state.ballonMaterial[i] = new Material((Shader)null);
				state.ballonMaterial[i].name = "Ballon" + (i + 1);
			}

			// the balloon that a player carries and throws
			GameObject ballon = Kit.Prefab("Ballon", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(GGlobosFireBallon));
			((SphereCollider)ballon.collider).radius = 0.3f;
			// The thrown balloon's collider is a trigger and the balloon ignores gravity; its
			// GGlobosFireBallon script starts disabled on the prefab.
			ballon.collider.isTrigger = true;
			ballon.rigidbody.useGravity = false;
			((GGlobosFireBallon)ballon.GetComponent(typeof(GGlobosFireBallon))).enabled = false;

			// the players, each between the middle and its base
			state.players = new GameObject[4];
			state.pControllers = new MoveController[4];
			for (int i = 0; i < 4; i++)
			{
				// Each player is one object holding the CharacterController, the MoveController
				// and the GGlobosCarrier, and the GetComponent casts below rely on that.
				GameObject p = Kit.Go("Player" + (i + 1), typeof(CharacterController), typeof(MoveController), typeof(GGlobosCarrier));
				((CharacterController)p.collider).center = new Vector3(0f, 1f, 0f);
				MoveController mc = (MoveController)p.GetComponent(typeof(MoveController));
				mc.enableMoveController = true;
				mc.targetMode = TargetMode.TargetDirection;
				mc.runTopSpeed = 6f;
				mc.idleSequence = "IdleBallon";
				mc.runSequence = "TrotBallon";
				mc.otherSequence = "";
				GGlobosPlayer gp = Kit.Add<GGlobosPlayer>(p);
				gp.ballonObject = ballon;
				// A ballonNumber of 2 matches the two CarriedBallon renderers handed to
				// GGlobosCarrier below.
				gp.ballonNumber = 2;
				gp.audioManager = audioManager;
				gp.audioClips = clips;
				// The clip list holds IdleBallon and TrotBallon, the sequence names set on the
				// MoveController above.
				Kit.Anim(Kit.Go("Model", p.transform), "IdleBallon", 1f, "TrotBallon", 0.6f, "IdleNotBallon", 1f, "TrotNotBallon", 0.6f,
					"PickBallons", 0.8f, "PushBallon", 0.8f, "PushNotBallon", 0.8f, "Empty", 0.1f);
				((BoxCollider)Kit.Go("HitBox", p.transform, typeof(BoxCollider)).collider).center = new Vector3(0f, 1f, 0f);
				GameObject holder = Kit.Go("BallonHolder", p.transform, typeof(GGlobosAddBallon));
				// The holder sits 2.6 above the player's origin, and both carried balloons are
				// parented to it.
				holder.transform.localPosition = new Vector3(0f, 2.6f, 0f);
				GameObject carried = Kit.Go("CarriedBallon", holder.transform, typeof(MeshRenderer));
				GameObject carried2 = Kit.Go("CarriedBallon2", holder.transform, typeof(MeshRenderer));
				// Both carried balloons begin hidden.
				carried.renderer.enabled = carried2.renderer.enabled = false;
				((GGlobosCarrier)p.GetComponent(typeof(GGlobosCarrier))).ballonRenders = new Renderer[] { carried.renderer, carried2.renderer };
				// Half the corner vector puts player 1 at (-6, 0, 6), halfway to Base1 at (-12, 0,
				// 12).
				p.transform.position = corners[i] * 0.5f;
				state.players[i] = p;
			}
			// Array assignment copies only the reference, so obstacles and players are one and the
			// same array.
			state.obstacles = state.players;
		}

		// an object with a renderer whose material the bases' shuffle swaps
		static Transform Painted(string name, Vector3 position)
		{
			// Each object gets its own new Material rather than sharing one, so changing one
			// renderer's material leaves the others alone.
			GameObject go = Kit.Go(name, typeof(MeshRenderer));
			go.transform.position = position;
			go.renderer.material = new Material((Shader)null);
			return go.transform;
		}
	}
}
