// "Porquiza": a mud yard of 10 by 10 units around the origin where four pigs wander; the four players start by their
// pens, one at each corner (pen 1 at x -7 z -7, 2 at x 7 z -7, 3 at x -7 z 7, 4 at x 7 z 7).
using System.Reflection;
using UnityEngine;

namespace Scenes
{
	public static class Porquiza
	{
		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 60f, 10f);
			AudioManager audio = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			GameObject cam = GameObject.Find("Main Camera");
			// Camera 14 up and 16 back, pitched down 40 degrees on the next line.
			cam.transform.position = new Vector3(0, 14, -16);
			cam.transform.rotation = Quaternion.Euler(40, 0, 0);
			Kit.Add<PorquizaCameraManager>(cam);
			// The AudioSource and the TimerManager go on the HUD manager's own object.
			Kit.Add<AudioSource>(hud.gameObject);
			TimerManager timer = Kit.Add<TimerManager>(hud.gameObject);
			// Limit 60 and DangerTimer 10 repeat the 60 and 10 passed to Frame.Build.
			timer.Limit = 60f;
			timer.DangerTimer = 10f;
			timer.DangerSound = Kit.Clip("snd_danger");

			PorquizaHUD porquizaHud = Kit.Add<PorquizaHUD>(Kit.Go("HUD"));
			PorquizaGamestate state = Kit.Add<PorquizaGamestate>(Kit.Go("GameState"));
			// The state gets the HUD manager's transform, not the component.
			state.hudManagerObject = hud.transform;
			state.gameHUD = porquizaHud;
			state.audioManager = audio;
			state.musicIntro = Kit.Clip("mus_porquiza_intro", 3f);
			state.musicLoop = Kit.Clip("mus_porquiza_loop", 30f);
			state.endMenuSounds = Kit.Clips("snd_porquiza_end");

			GameObject master = Kit.Go("GameMaster");
			// The game master stands at z 9, past the pens' z of 7 on the far side.
			master.transform.position = new Vector3(0, 0, 9);
			Kit.Anim(master, "Idle", 1f, "Cheer", 1.5f, "Point", 1.5f);
			PorquizaGameMaster gameMaster = Kit.Add<PorquizaGameMaster>(master);
			// IdleAnimation and animations name the clips handed to Kit.Anim just above: Idle,
			// Cheer, Point.
			gameMaster.IdleAnimation = "Idle";
			gameMaster.animations = new string[] { "Cheer", "Point" };
			gameMaster.gameState = state;

			string[] names = { "Chavo", "Quico", "Nhonho", "Popis" };
			state.characterPrefabs = new Transform[4];
			for (int c = 0; c < 4; c++)
			{
				GameObject character = Kit.Prefab(names[c]);
				Kit.Anim(character, "IdleWait", 1f, "Trot", 0.6f, "Jump", 2.1f, "Catch", 1.9f, "Hit", 0.8f, "Push", 0.8f, "Throw", 0.8f, "Spank", 1.5f, "IdleCarry", 1f, "Carry", 0.6f);
				Transform hand = Kit.Go("HandAttach", character.transform).transform;
				// The hand point is one unit up and 0.8 forward in the character's local space.
				hand.localPosition = new Vector3(0, 1, 0.8f);
				// Each character prefab gets its own PorquizaPlayerShortcuts, pointing at its own
				// hand.
				Kit.Add<PorquizaPlayerShortcuts>(character).handAttach = hand;
				state.characterPrefabs[c] = character.transform;
			}

			GameObject floor = Kit.Go("Mud Yard", typeof(BoxCollider));
			floor.transform.position = new Vector3(0, -0.5f, 0);
			((BoxCollider)floor.collider).size = new Vector3(30, 1, 30);

			GameObject mud = Kit.Prefab("Mud", typeof(MeshRenderer), typeof(PorquizaMudController));
			// corners holds the unit signs for x and z: scaled by 4 they place the players, and by
			// 7 the pens.
			Vector3[] corners = { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) };
			Transform players = Kit.Go("Players").transform;
			state.players = players;
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), players, typeof(CharacterController));
				// Player1 at (-4, 0, -4), Player2 at (4, 0, -4), Player3 at (-4, 0, 4), Player4 at
				// (4, 0, 4).
				p.transform.position = corners[i] * 4;
				// Facing -corners turns each player toward the origin; Player1, for example, looks
				// along (1, 0, 1).
				p.transform.rotation = Quaternion.LookRotation(-corners[i]);
				p.tag = "Player";
				((CharacterController)p.collider).center = new Vector3(0, 1, 0);
				MoveController move = Kit.Add<MoveController>(p);
				move.runTopSpeed = 4f;
				// idleSequence and runSequence name the IdleWait and Trot clips given to the
				// character prefabs.
				move.idleSequence = "IdleWait";
				move.runSequence = "Trot";
				PorquizaPlayerActions actions = Kit.Add<PorquizaPlayerActions>(p);
				actions.playerNumber = i + 1;
				actions.audioManager = audio;
				// All four players share one mud prefab.
				actions.mudPrefab = mud;
				actions.walkingSound = Kit.Clip("snd_porquiza_walk");
				actions.jumpSounds = Kit.Clips("snd_porquiza_jump01", "snd_porquiza_jump02");
				actions.spankSounds = Kit.Clips("snd_porquiza_spank01", "snd_porquiza_spank02");
				actions.piglooseSounds = Kit.Clips("snd_porquiza_pigloose01");
			}

			// the pens, each with the score effect, and the markers the CPU players carry their pigs to
			GameObject effect = Kit.Prefab("PenEffect");
			// Seven rays, each with its own material, on the one effect prefab that all four pens
			// share.
			for (int c = 0; c < 7; c++) Kit.Go("Ray" + c, effect.transform, typeof(MeshRenderer)).renderer.material = new Material((Shader)null);
			Transform pens = Kit.Go("Pigpens").transform;
			Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow };
			for (int i = 0; i < 4; i++)
			{
				GameObject pen = Kit.Go("Pigpen" + (i + 1), pens);
				pen.transform.position = corners[i] * 7;
				PorquizaPigpenController controller = Kit.Add<PorquizaPigpenController>(pen);
				controller.playerNumber = i + 1;
				controller.HUDController = porquizaHud.transform;
				controller.effect = effect;
				controller.effectColor = colors[i];
				controller.audioManager = audio;
				controller.scoreSound = Kit.Clip("snd_porquiza_score");
				// A marker at the same spot as the pen.
				Kit.Go("Player" + (i + 1) + "Pen").transform.position = corners[i] * 7;
			}

			// the pigs; the private tuning of PorquizaPigController is the scene's
			GameObject pigs = Kit.Go("Pigs");
			state.pigs = pigs;
			// Pigs start two units from the origin along each axis, between the players.
			Vector3[] pigAt = { new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 0, -2), new Vector3(0, 0, 2) };
			for (int i = 0; i < 4; i++)
			{
				GameObject pig = Kit.Go("Pig" + (i + 1), pigs.transform);
				pig.transform.position = pigAt[i];
				pig.tag = "Target";
				GameObject model = Kit.Go("Cerdo", pig.transform);
				Kit.Anim(model, "Run", 0.6f, "Catch", 0.5f, "IdleCarry", 1f, "Carry", 0.6f, "Fly", 0.5f, "Dizzy", 1f, "Dance", 1f, "Spank", 0.5f);
				Kit.Go("Puerquito Pelvis", Kit.Go("COG Puerquito", model.transform).transform, typeof(MeshRenderer)).renderer.material = new Material((Shader)null);
				PorquizaPigController controller = Kit.Add<PorquizaPigController>(pig);
				// Public tuning fields are set directly; the rest go through Tune.
				controller.catchTime = 1.9f; controller.catchFreezedTime = 0.3f;
				controller.throwTime = 0.8f; controller.throwDistance = 4f;
				controller.dizzyTime = 1f; controller.speed = 1.5f; controller.maxAnger = 10f;
				Tune(controller, "rotationTreshold", 10f); Tune(controller, "rotationSpeed", 5f);
				Tune(controller, "angerSpeed", 1f); Tune(controller, "spankedTime", 0.5f);
				Tune(controller, "minTargetDistance", 1f); Tune(controller, "walkBounds", new Rect(-5, 5, 5, -5));
				Tune(controller, "normalMaterialColor", Color.white); Tune(controller, "angryMaterialColor", Color.red);
			}
		}

		// a private field that the scene's inspector gives
		static void Tune(object o, string field, object value)
		{
			// Finds only non-public instance fields, so a public field of that name is not found.
			// A misspelled or missing name makes GetField return null, and SetValue then throws
			// NullReferenceException.
			o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
		}
	}
}
