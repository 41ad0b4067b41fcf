// "Pinata2": split screen, each player hits its own piñata; an aerial one is hit only in a jump. Each piñata destroyed is a point.
using UnityEngine;

namespace Scenes
{
	public static class Pinata2
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();
			GameObject main = GameObject.Find("Main Camera");

			// the piñata that each player's spawner copies
			GameObject pinata = Kit.Prefab("Pinata", typeof(Pinata2Effects));
			// The effects live on the prefab root; the asset, parts, plane and explosion are
			// children under it.
			Pinata2Effects effects = (Pinata2Effects)pinata.GetComponent(typeof(Pinata2Effects));
			GameObject asset = Kit.Go("PinataAsset", pinata.transform);
			Kit.Anim(asset, "Start", 1f, "HitFromRight", 0.4f);
			Kit.Go("PinataModel", asset.transform, typeof(MeshRenderer));
			effects.pinataAsset = asset.transform;
			effects.pinataParts = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject part = Kit.Go("Part" + (i + 1), asset.transform, typeof(MeshRenderer), typeof(Rigidbody));
				// Kinematic, so physics does not move the three parts.
				part.rigidbody.isKinematic = true;
				effects.pinataParts[i] = part.transform;
			}
			GameObject plane = Kit.Go("ExplosionPlane", pinata.transform, typeof(MeshRenderer));
			// The plane exists from the start but is hidden.
			plane.renderer.enabled = false;
			effects.explosionPlane = plane.transform;
			Kit.Go("Explosion", pinata.transform, typeof(ParticleEmitter), typeof(ParticleAnimator)).particleEmitter.emit = false;
			effects.appearSound = Kit.Clip("snd_pinata_appear");
			effects.breakSound = Kit.Clip("snd_pinata_break");
			effects.pointSound = Kit.Clip("snd_point");
			effects.hitSounds = Kit.Clips("snd_pinata_hit1", "snd_pinata_hit2");

			GameObject game = Kit.Go("GameState");
			Pinata2GameState state = Kit.Add<Pinata2GameState>(game);
			Transform players = Kit.Go("Players").transform, pinatas = Kit.Go("Pinatas").transform;
			for (int i = 0; i < 4; i++)
			{
				// each player on its own layer, seen by its own quarter of the screen
				GameObject p = Kit.Go("Player" + (i + 1), players);
				// Players use layers 8 to 11, the first ones Unity leaves free past its built-in 0
				// to 7; the holder below shares the player's layer.
				p.layer = 8 + i;
				// Each player's arena is 10 units along x from the last: 0, 10, 20, 30. Its holder
				// sits 1 further right and 1 up, and its camera 0.5 right, 1.5 up and 4 back.
				p.transform.position = new Vector3(10f * i, 0f, 0f);
				Pinata2PlayerActions actions = Kit.Add<Pinata2PlayerActions>(p);
				actions.playerNumber = i + 1;
				GameObject holder = Kit.Go("PinataHolder" + (i + 1), pinatas);
				holder.layer = 8 + i;
				holder.transform.position = new Vector3(10f * i + 1f, 1f, 0f);
				Pinata2Controller controller = Kit.Add<Pinata2Controller>(holder);
				controller.pinataTypes = new Transform[] { pinata.transform };
				controller.player = p.transform;
				controller.gameState = state;
				// hitPoints 50 matches phaseLife[0], which is set on the state below.
				controller.hitPoints = 50;
				controller.chanceOfAir = 30;
				controller.minAirHitHeight = 0.3f;
				// Player and controller point at each other.
				actions.pinata = controller;

				// Player1 reuses the main camera; the others each get a new Camera object.
				Camera cam = i == 0 ? main.camera : (Camera)Kit.Go("Camera" + (i + 1), typeof(Camera)).GetComponent(typeof(Camera));
				// The viewport origin is bottom-left. i 0 gives (0, 0.5), top-left; 1 gives (0.5,
				// 0.5), top-right; 2 gives (0, 0), bottom-left; 3 gives (0.5, 0), bottom-right.
				cam.rect = new Rect(0.5f * (i % 2), 0.5f * (1 - i / 2), 0.5f, 0.5f);
				cam.transform.position = new Vector3(10f * i + 0.5f, 1.5f, -4f);
				Kit.Add<Pinata2CameraController>(cam.gameObject);
			}

			string[] names = { "Chavo", "Quico", "Nhonho", "Popis" };
			state.characterPrefabs = new Transform[4];
			for (int c = 0; c < 4; c++)
			{
				GameObject character = Kit.Prefab(names[c]);
				// The clips go on a Model child of each character, not on its root.
				Kit.Anim(Kit.Go("Model", character.transform), "Idle", 1f, "Hit", 0.3f, "HitAir", 0.3f, "IdleAir", 1f, "Jump", 0.2f);
				state.characterPrefabs[c] = character.transform;
			}
			state.fadeBlack = Kit.Go("FadeBlack", typeof(MeshRenderer));
			state.fadeBlack.active = false;
			state.commonHUD = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			state.hudManager = hud;
			state.audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			state.playerHolder = players;
			state.pinataHolder = pinatas;
			// Both phase arrays hold three entries, indexed 0 to 2.
			state.phaseLeght = new int[] { 20, 20, 1000 };
			state.phaseLife = new int[] { 50, 70, 100 };
			state.musicLoop = Kit.Clip("mus_pinata2_loop", 30f);
		}
	}
}
