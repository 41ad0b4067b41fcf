// "Tendedero": four players walk left and right under three clotheslines at z 2 and throw eggs up into the baskets
// that ride along them (line 1 at y 5.8 rightwards, line 2 at y 7.3 leftwards, line 3 at y 9 rightwards).
using UnityEngine;

namespace Scenes
{
	public static class Tendedero
	{
		/// <summary>
		/// Builds the whole scene in one pass, and the order of some steps matters. The GUI object
		/// and the egg prefab are created before the manager and the players take references to
		/// them. The characters are assigned to the manager before the four players are placed.
		/// </summary>
		public static void Build()
		{
			HudManager hud = Frame.Build();
			// Looks up the scene's CommonHUD. The next line uses the result, so one must exist
			// once Frame.Build has returned.
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Host.Prefab(common.gameObject);
			Camera cam = GameObject.Find("Main Camera").camera;
			// The camera starts 12 units in front of the origin and 3 up. Both helpers below are
			// children of the camera.
			cam.transform.position = new Vector3(0, 3, -12);
			// The start of the camera path is pinned to wherever the camera starts.
			Kit.Go("CameraPathStart", cam.transform).transform.position = cam.transform.position;
			// The look target starts at (0, 3, 0), straight ahead of the camera along z.
			Kit.Go("Target", cam.transform).transform.position = new Vector3(0, 3, 0);
			TendederoCameraController camera = Kit.Add<TendederoCameraController>(cam.gameObject);
			camera.pathCameraEnd = Kit.Go("CameraPathEnd").transform;
			// The camera path ends a little higher and closer, at (0, 5, -11).
			camera.pathCameraEnd.position = new Vector3(0, 5, -11);
			camera.pathTarget = new Transform[] { Kit.Go("TargetPathStart").transform, Kit.Go("TargetPathEnd").transform };
			// Only the end of the target path is placed, at (0, 5.5, 2). That is on the lines'
			// plane at z 2, between the lowest line (y 5.8) and the floor.
			camera.pathTarget[1].position = new Vector3(0, 5.5f, 2);

			TendederoManager manager = Kit.Add<TendederoManager>(Kit.Go("TendederoManager"));
			GameObject gui = Kit.Prefab("GUIManager", typeof(AudioSource));
			TendederoGUIManager guiManager = Kit.Add<TendederoGUIManager>(gui);
			guiManager.commonHUDPrefab = common;
			guiManager.dangerTimeAudio = Kit.Clip("snd_danger_time");
			// The round's time limit is 40.
			guiManager.limitTime = 40f;
			// The manager is given the GUI GameObject itself, not the TendederoGUIManager
			// component on it.
			manager.GUIManager = gui;

			TendederoAudioContainer audio = Kit.Add<TendederoAudioContainer>(Kit.Go("TendederoAudioContainer"));
			audio.tendederoMusicIntro = Kit.Clip("mus_tendedero_intro", 3f);
			audio.tendederoMusicLoop = Kit.Clip("mus_tendedero_loop", 30f);
			audio.tendederoMusicEnd = Kit.Clip("mus_tendedero_end", 2f);
			audio.handWoosh = Kit.Clips("snd_hand_woosh01", "snd_hand_woosh02");
			audio.splash = Kit.Clip("snd_egg_splash");
			audio.rewardShot = Kit.Clips("snd_reward_shot01");
			audio.reward = Kit.Clip("snd_reward");
			audio.metal = Kit.Clips("snd_metal01");
			// This object is created only for its component; no reference to it is kept.
			Kit.Go("TendederoLoadSoundBundles", typeof(TendederoLoadSoundBundles));

			// Doña Florinda walks along the back; once past x 3 the camera moves into place
			GameObject florinda = Kit.Go("GameMaster");
			// The Walk clip is added before the game master script, on the same object.
			Kit.Anim(florinda, "Walk", 1f);
			TendederoGameMaster master = Kit.Add<TendederoGameMaster>(florinda);
			// The path runs from x -6 to x 6 at z 4, behind the lines at z 2.
			master.pathTarget = new Transform[] { Kit.Go("FlorindaPathStart").transform, Kit.Go("FlorindaPathEnd").transform };
			master.pathTarget[0].position = new Vector3(-6, 0, 4);
			master.pathTarget[1].position = new Vector3(6, 0, 4);

			// the floor that breaks the eggs
			Bound("Floor", new Vector3(0, -0.5f, 1), new Vector3(30, 1, 10));

			// the three clotheslines, each with its end
			string[] lines = { "First", "Second", "Third" };
			float[] heights = { 5.8f, 7.3f, 9f };
			for (int i = 0; i < 3; i++)
			{
				float from = i == 1 ? 6.5f : -6.5f;
				GameObject line = Kit.Go("Tendedero" + (i + 1));
				line.transform.position = new Vector3(from, heights[i], 2);
				TendederoTendedero t = Kit.Add<TendederoTendedero>(line);
				t.level = (TendederoTendedero.Level)(100 + i);
				// Carrier is called again on each pass, so each line has its own basket and golden
				// basket prefabs, both tagged "Target".
				t.basketPrefab = (TendederoBasket)Carrier("Basket", typeof(TendederoBasket), "Target").GetComponent(typeof(TendederoBasket));
				t.goldenBasketPrefab = (TendederoBasket)Carrier("GoldenBasket", typeof(TendederoBasket), "Target").GetComponent(typeof(TendederoBasket));
				// The clothes carrier is left "Untagged", unlike the baskets.
				TendederoClothes clothes = (TendederoClothes)Carrier("Clothes", typeof(TendederoClothes), "Untagged").GetComponent(typeof(TendederoClothes));
				TendederoClothes.KindOfClothes kind = new TendederoClothes.KindOfClothes();
				kind.cleanClothe = Kit.Tex("Camisa" + lines[i]);
				kind.dirtyClothe = Kit.Texs("CamisaSucia" + lines[i]);
				// Each line offers exactly one kind of clothes.
				clothes.kindOfClothes = new TendederoClothes.KindOfClothes[] { kind };
				t.clothesPrefab = clothes;
				GameObject edge = Kit.Go("Edge" + (i + 1), typeof(BoxCollider), typeof(TendederoEdge));
				edge.transform.position = new Vector3(-from * 1.1f, heights[i], 2);
				((BoxCollider)edge.collider).size = new Vector3(0.5f, 1, 2);
				// The edge is a 0.5 x 1 x 2 trigger, so carriers pass into it rather than bounce
				// off.
				edge.collider.isTrigger = true;
			}

			// the egg
			GameObject egg = Kit.Prefab("Egg", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer));
			((SphereCollider)egg.collider).radius = 0.15f;
			// The visible egg is a child named "huevo" under the egg's collider and body.
			Kit.Go("huevo", egg.transform, typeof(MeshRenderer));
			TendederoEgg eggScript = Kit.Add<TendederoEgg>(egg);
			eggScript.splashEffect = Kit.Prefab("Splash", typeof(MeshRenderer));
			// One splash material and one egg material per player, so both arrays are sized 4.
			eggScript.splashColor = new Material[4];
			eggScript.eggColor = new Material[4];
			for (int c = 0; c < 4; c++)
			{
				// The materials are built with a null shader and told apart by name only:
				// Splash_P1..P4 and Egg_P1..P4.
				eggScript.splashColor[c] = new Material((Shader)null); eggScript.splashColor[c].name = "Splash_P" + (c + 1);
				eggScript.eggColor[c] = new Material((Shader)null); eggScript.eggColor[c].name = "Egg_P" + (c + 1);
			}
			eggScript.splashSound = Kit.Clip("snd_egg_splash");

			// the characters that the manager seats
			manager.chavo = Character("chavo");
			manager.quico = Character("quico");
			manager.nono = Character("nono");
			manager.popis = Character("popis");

			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(CharacterController));
				// Players start at x -3, -1, 1 and 3, at z 0 on the floor's top face.
				p.transform.position = new Vector3(-3 + 2 * i, 0, 0);
				((CharacterController)p.collider).center = new Vector3(0, 1, 0);
				// The throw point is 1.6 up and 0.5 forward of the player's origin.
				Kit.Go("BulletPoint", p.transform).transform.localPosition = new Vector3(0, 1.6f, 0.5f);
				TendederoPlayer player = Kit.Add<TendederoPlayer>(p);
				player.playerNumber = i + 1;
				player.playerPointPosition = Kit.Go("PointPosition", p.transform).transform;
				// PointPosition sits exactly at the player's origin.
				player.playerPointPosition.localPosition = Vector3.zero;
				// All four players share the single egg prefab; the per-player look comes from the
				// material arrays above.
				player.eggPrefab = eggScript;
			}
		}

		/// <summary>
		/// Makes a plain box collider tagged "Bound". The floor box is centred at y -0.5 and is 1
		/// high, so its top face is at y 0.
		/// </summary>
		static void Bound(string name, Vector3 at, Vector3 size)
		{
			GameObject b = Kit.Go(name, typeof(BoxCollider));
			b.transform.position = at;
			((BoxCollider)b.collider).size = size;
			b.tag = "Bound";
		}

		// a basket or clothes that ride a line: a trigger with a kinematic body, removed by the line's end
		static GameObject Carrier(string name, System.Type kind, string tag)
		{
			// A carrier is a 1.2 x 0.8 x 1.5 trigger box with a kinematic Rigidbody, so it moves
			// with the line and is not pushed by physics.
			GameObject c = Kit.Prefab(name, typeof(BoxCollider), typeof(Rigidbody));
			((BoxCollider)c.collider).size = new Vector3(1.2f, 0.8f, 1.5f);
			c.collider.isTrigger = true;
			c.rigidbody.isKinematic = true;
			c.tag = tag;
			Kit.Go("Model", c.transform, typeof(MeshRenderer));
			// The behaviour type comes from the caller, who then fetches it with GetComponent of
			// that same type.
			c.AddComponent(kind);
			// The TendederoPrefab component's parent is the carrier's own transform.
			Kit.Add<TendederoPrefab>(c).parent = c.transform;
			return c;
		}

		/// <summary>
		/// Makes a character prefab with idle, walking and throwing clips; each throw is 0.4 long
		/// against 0.8 for each walk.
		/// </summary>
		static Transform Character(string name)
		{
			GameObject c = Kit.Prefab(name);
			Kit.Anim(c, "Idle", 1f, "WalkingLeft", 0.8f, "WalkingRight", 0.8f, "ThrowLeft", 0.4f, "ThrowRight", 0.4f);
			TendederoHandReference hands = Kit.Add<TendederoHandReference>(c);
			hands.leftHand = Kit.Go("LeftHand", c.transform).transform;
			// The hands are mirrored: 0.8 to each side, 1.6 up and 0.3 forward. The spine below is
			// left unplaced.
			hands.leftHand.localPosition = new Vector3(-0.8f, 1.6f, 0.3f);
			hands.rightHand = Kit.Go("RightHand", c.transform).transform;
			hands.rightHand.localPosition = new Vector3(0.8f, 1.6f, 0.3f);
			hands.spine = Kit.Go("Spine", c.transform).transform;
			return c.transform;
		}
	}
}
