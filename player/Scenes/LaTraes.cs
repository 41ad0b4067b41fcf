// "LaTraes": the yard where the Nun holds the sparkler ("Props/Vengala") in the middle, four players under
// "/Caracters/Players" (their characters instantiated by LaTraesPlayerManager) and Rufino throwing glue balloons.
using UnityEngine;

namespace Scenes
{
	public static class LaTraes
	{
		/// <summary>
		/// The order of these names decides which character prefab sits at each index and which hop
		/// and hurt clips it gets.
		/// </summary>
		static readonly string[] s_Characters = { "Chavo", "Quico", "Nono", "Popis" };

		public static void Build()
		{
			HudManager hud = Frame.Build();
			// Main Camera and FaceChanger must exist after Frame.Build; otherwise Find returns
			// null and these lines throw.
			GameObject.Find("Main Camera").transform.position = new Vector3(0f, 18f, -14f);
			GameObject.Find("FaceChanger").transform.parent = Kit.Go("Managers").transform;
			AudioManager audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));

			// A 60 by 60 floor whose top face is at y = 0.
			Kit.Go("Floor", typeof(BoxCollider)).transform.position = new Vector3(0f, -0.5f, 0f);
			((BoxCollider)GameObject.Find("Floor").collider).size = new Vector3(60f, 1f, 60f);
			// the yard's walls, 10 from its middle: thick, so that nobody pressed into one is pushed out through it
			for (int w = 0; w < 4; w++)
			{
				GameObject wall = Kit.Go("Wall", typeof(BoxCollider));
				// Walls 0 and 1 stand at x = -12 and 12, and walls 2 and 3 at z = -12 and 12. Each
				// is 3 high from the floor, and its 28 length spans -14 to 14, so the walls
				// overlap at the corners.
				wall.transform.position = w < 2 ? new Vector3(w == 0 ? -12f : 12f, 1.5f, 0f) : new Vector3(0f, 1.5f, w == 2 ? -12f : 12f);
				((BoxCollider)wall.collider).size = w < 2 ? new Vector3(4f, 3f, 28f) : new Vector3(28f, 3f, 4f);
			}

			// the Nun and the sparkler she holds
			GameObject nun = Kit.Go("Nun");
			// The Nun stands at (0, 0, 2), with her hand point 0.4 to the side and 1.2 up in her
			// local space.
			nun.transform.position = new Vector3(0f, 0f, 2f);
			GameObject nunHand = Kit.Go("VengalaHand", nun.transform);
			nunHand.transform.localPosition = new Vector3(0.4f, 1.2f, 0f);
			Kit.Add<LaTraesNun>(nun).vengala = nunHand.transform;
			// The sparkler object is a child of Props, and its Player field is given the Nun's
			// transform.
			LaTraesVengala vengala = Kit.Add<LaTraesVengala>(Kit.Go("Vengala", Kit.Go("Props").transform));
			vengala.Player = nun.transform;
			vengala.audioManager = audioManager;
			vengala.sparkleLoop = Kit.Clip("snd_vengala_loop", 2f);
			vengala.awardSounds = Kit.Clips("snd_award");

			LaTraesSound sound = Kit.Add<LaTraesSound>(Kit.Go("Sound"));
			sound.audioManager = audioManager;
			sound.intro = Kit.Clip("mus_latraes_intro", 4f);
			sound.mainLoop = Kit.Clip("mus_latraes_loop", 30f);
			sound.dangerTime = Kit.Clip("mus_latraes_danger", 10f);

			// Rufino and his glue balloons
			GameObject rufino = Kit.Go("Rufino");
			rufino.transform.position = new Vector3(0f, 0f, -1f);
			Kit.Anim(Kit.Go("Model", rufino.transform), "Idle1", 2f, "Idle2", 2f, "Idle3", 2f, "Throw", 1f);
			LaTraesGameMaster master = Kit.Add<LaTraesGameMaster>(rufino);
			master.audioManager = audioManager;
			master.laughter = new AudioClip[3];
			master.timeToLaunch = 6f;
			// The glue bullet is a prefab whose trigger sphere and Rigidbody come with
			// LaTraesGlueBullet. Its liquid renderer starts hidden, so only the balloon shows.
			GameObject bullet = Kit.Prefab("GlueBullet", typeof(SphereCollider), typeof(Rigidbody), typeof(LaTraesGlueBullet));
			bullet.collider.isTrigger = true;
			LaTraesGlueBullet glue = (LaTraesGlueBullet)bullet.GetComponent(typeof(LaTraesGlueBullet));
			glue.balloon = Kit.Go("Balloon", bullet.transform, typeof(MeshRenderer)).renderer;
			glue.liquid = Kit.Go("Liquid", bullet.transform, typeof(MeshRenderer)).renderer;
			glue.liquid.enabled = false;
			glue.splashSound = Kit.Clip("snd_glue_splash");
			master.glueBullet = bullet;
			Kit.Go("LoadSoundBundles", typeof(LaTraesLoadSoundBundles));

			// the sparkles and smoke of the sparkler
			GameObject sparcles = Kit.Go("Sparcles", typeof(ParticleEmitter), typeof(ParticleAnimator));
			GameObject smoke = Kit.Go("Smoke", typeof(ParticleEmitter));
			// Setting minEmission and maxEmission to the same 5 gives both emitters one fixed
			// rate.
			foreach (GameObject e in new GameObject[] { sparcles, smoke }) e.particleEmitter.minEmission = e.particleEmitter.maxEmission = 5f;

			// the players and the characters they play
			Transform holder = Kit.Go("Players", Kit.Go("Caracters").transform).transform;
			LaTraesPlayerManager manager = Kit.Add<LaTraesPlayerManager>(Kit.Go("PlayerManager"));
			manager.players = new Transform[4];
			manager.characterPrefabs = new Transform[4];
			for (int c = 0; c < 4; c++)
			{
				// Each character prefab carries LaTraesPlayerShortCuts. Its sound names are built
				// from the character name, so index 1 asks for snd_Quico_hop and snd_Quico_hurt.
				GameObject character = Kit.Prefab(s_Characters[c], typeof(LaTraesPlayerShortCuts));
				Kit.Anim(character, "IdleWait", 1f, "IdleVengala", 1f, "Run", 0.6f, "RunVengala", 0.6f, "Push", 0.6f);
				LaTraesPlayerShortCuts cuts = (LaTraesPlayerShortCuts)character.GetComponent(typeof(LaTraesPlayerShortCuts));
				cuts.vengala = Kit.Go("VengalaHand", character.transform).transform;
				cuts.vengala.localPosition = new Vector3(0.4f, 1.2f, 0f);
				cuts.hop = Kit.Clips("snd_" + s_Characters[c] + "_hop");
				cuts.hurt = Kit.Clips("snd_" + s_Characters[c] + "_hurt");
				manager.characterPrefabs[c] = character.transform;
			}
			// Each player has a fixed start point: Player1 at (-3, 0, 2) beside the Nun at (0, 0,
			// 2), and Player4 at (0, 0, -5), past Rufino at (0, 0, -1) on the -z side.
			Vector3[] starts = { new Vector3(-3f, 0f, 2f), new Vector3(6f, 0f, 2f), new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, -5f) };
			for (int i = 0; i < 4; i++)
			{
				// Players are children of Caracters/Players, the holder the state keeps as
				// playerHolder.
				GameObject p = Kit.Go("Player" + (i + 1), holder, typeof(CharacterController), typeof(MoveController), typeof(AudioSource));
				p.tag = "Player";
				p.transform.position = starts[i];
				((CharacterController)p.collider).center = new Vector3(0f, 1f, 0f);
				MoveController mc = (MoveController)p.GetComponent(typeof(MoveController));
				mc.runTopSpeed = 6f;
				mc.idleSequence = "IdleWait";
				mc.runSequence = "Run";
				mc.otherSequence = "";
				// LaTraesPlayer gets a 0-based number and LaTraesPlayerActions a 1-based one on
				// the same object, so Player2 holds 1 and 2.
				Kit.Add<LaTraesPlayer>(p).playerNumber = i;
				LaTraesPlayerActions actions = Kit.Add<LaTraesPlayerActions>(p);
				actions.playerNumber = i + 1;
				// bengala is the same LaTraesVengala made above.
				actions.bengala = vengala;
				manager.players[i] = p.transform;
			}

			// The state is made last, once the HUD, holder, emitters, master and prefabs it is
			// given all exist.
			LaTraesGameState state = Kit.Add<LaTraesGameState>(Kit.Go("GameState"));
			state.LTGUI = hud;
			state.playerHolder = holder;
			state.Smoke = smoke.particleEmitter;
			state.Sparcles = sparcles.particleEmitter;
			state.inmuneEffect = Kit.Prefab("InmuneEffect", typeof(LaTraesInmunity));
			state.Blink = Kit.Prefab("Blink");
			state.FinalExplotion = Kit.Prefab("FinalExplotion");
			state.gameMaster = master;
		}
	}
}
