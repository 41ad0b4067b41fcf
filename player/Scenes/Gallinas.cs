// "Gallinas": a yard with four eggs in its corners (four slots each, tagged "Goal"), the four players beside them,
// chickens ("Target") dancing in the middle, fences, straw and wood, and the camera zooming out to its place.
using UnityEngine;

namespace Scenes
{
	public static class Gallinas
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();
			// Frame.Build must leave an object named "Main Camera" in the scene, because
			// GameObject.Find returns null otherwise and this line throws. The camera starts low
			// at (0, 8, -6), and GallinasCameraManager gets the higher CameraPoint at (0, 20, -14)
			// as its target.
			GameObject.Find("Main Camera").transform.position = new Vector3(0f, 8f, -6f);
			GameObject cameraPoint = Kit.Go("CameraPoint");
			cameraPoint.transform.position = new Vector3(0f, 20f, -14f);
			Kit.Add<GallinasCameraManager>(GameObject.Find("Main Camera")).targetObj = cameraPoint.transform;
			// FindObjectOfType gives null when no AudioManager exists, and the cast passes that
			// null on to the game state.
			AudioManager audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));

			// A box 1 unit high centred at y = -0.5 has its top face at y = 0, the height
			// everything below is placed at. Its 40 by 40 size reaches 20 out, past the fences at
			// 10.
			Kit.Go("Floor", typeof(BoxCollider)).transform.position = new Vector3(0f, -0.5f, 0f);
			((BoxCollider)GameObject.Find("Floor").collider).size = new Vector3(40f, 1f, 40f);

			GallinasGameState state = Kit.Add<GallinasGameState>(Kit.Go("GameState"));
			state.hudManager = hud;
			state.sndManager = audioManager;
			state.faceChanger = (FaceChanger)GameObject.Find("FaceChanger").GetComponent(typeof(FaceChanger));
			state.gameMusic = new AudioClip[] { Kit.Clip("mus_gallinas_intro", 4f), Kit.Clip("mus_gallinas_loop", 30f) };
			state.ambient = Kit.Clip("snd_gallinas_ambient", 20f);
			state.sfxHang = Kit.Clips("snd_hang01", "snd_hang02");
			state.sndSteal = Kit.Clips("snd_steal01", "snd_steal02");
			state.sndPush = Kit.Clips("snd_push01", "snd_push02");

			// what the CPU players steer around: the fences (z, x, -z, -x), four straw bales, three wood piles and the players
			state.obstacles = new GameObject[15];
			// Index o picks the kind (0-3 fences, 4-7 straw, 8-10 wood), and the turn of 90*o
			// degrees about Y picks the side. Straw o = 5 turns (0, 0, 9) by 450, that is 90,
			// degrees to (9, 0, 0), and wood o = 9 turns (3, 0, 9) to (9, 0, -3). Entries 11 to 14
			// get the players in the egg loop.
			for (int o = 0; o < 11; o++)
			{
				state.obstacles[o] = Kit.Go(o < 4 ? "Fence" + o : o < 8 ? "Straw" + (o - 4) : "Wood" + (o - 8));
				state.obstacles[o].transform.position = Quaternion.Euler(0, 90 * o, 0) * new Vector3(o < 8 ? 0f : 3f, 0f, o < 4 ? 10f : 9f);
			}

			// the eggs, each with its thermometer, and the players beside them
			Vector3[] corners = { new Vector3(-7f, 0f, 7f), new Vector3(7f, 0f, 7f), new Vector3(7f, 0f, -7f), new Vector3(-7f, 0f, -7f) };
			state.eggs = new GameObject[4];
			state.meterController = new CommonThermometerController[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject egg = Kit.Go("Egg" + (i + 1));
				egg.tag = "Goal";
				GallinasEgg e = Kit.Add<GallinasEgg>(egg);
				// slots and slotFull are parallel arrays of four. The slots sit 1.2 from the egg's
				// centre at 90-degree steps, with slot 1 at (0, 0, -1.2).
				e.slots = new GameObject[4];
				e.slotFull = new bool[4];
				for (int s = 0; s < 4; s++)
				{
					e.slots[s] = Kit.Go("Slot" + s, egg.transform);
					e.slots[s].transform.localPosition = Quaternion.Euler(0, 90 * s, 0) * new Vector3(1.2f, 0f, 0f);
				}
				e.eggBase = Kit.Go("EggBase", egg.transform, typeof(MeshRenderer));
				e.eggBase.renderer.material = new Material((Shader)null);
				e.mySteamParticles = (ParticleEmitter)Kit.Go("Steam", egg.transform, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
				e.mySteamParticles.emit = false;
				// The egg is moved after its children are made; they use local positions, so they
				// follow it.
				egg.transform.position = corners[i];
				state.eggs[i] = egg;

				GameObject meter = Kit.Go("Thermometer" + (i + 1));
				state.meterController[i] = Kit.Add<CommonThermometerController>(meter);
				state.meterController[i].myIndicator = Kit.Go("Indicator", meter.transform).transform;

				GameObject p = Kit.Go("Player" + (i + 1), typeof(CharacterController), typeof(Rigidbody), typeof(MoveController));
				p.tag = "Player";
				// A kinematic Rigidbody is not moved by physics, which leaves the movement to the
				// CharacterController and MoveController.
				p.rigidbody.isKinematic = true;
				((CharacterController)p.collider).center = new Vector3(0f, 1f, 0f);
				MoveController mc = (MoveController)p.GetComponent(typeof(MoveController));
				mc.enableMoveController = true;
				mc.targetMode = TargetMode.TargetDirection;
				mc.runTopSpeed = 6f;
				mc.idleSequence = "IdleWait";
				mc.runSequence = "Run";
				mc.otherSequence = "";
				// a throw reaches the own egg from 6 units: the chickens nearest to it are some 5.5 away
				Kit.Add<GallinasPlayer>(p).minDistanceToGoal = 6f;
				GameObject model = Kit.Go("Model", p.transform);
				// These clips include IdleWait and Run, the names the MoveController was given for
				// its idle and run sequences.
				Kit.Anim(model, "IdleWait", 1f, "Run", 0.6f, "Carry", 0.6f, "Catch", 0.5f, "IdleCarry", 1f, "Hit", 0.5f, "Push", 0.5f);
				GameObject hand = Kit.Go("RightHand", model.transform);
				hand.transform.localPosition = new Vector3(0.5f, 1.2f, 0.3f);
				Kit.Add<GallinasPlayerShortCuts>(model).rightHand = hand.transform;
				Kit.Go("Colliders", p.transform, typeof(GallinasColliderManager));
				// The player starts at four sevenths of its corner: player 1 stands at (-4, 0, 4),
				// about 4.2 from its egg at (-7, 0, 7), inside minDistanceToGoal.
				p.transform.position = corners[i] * 4f / 7f;
				state.players[i] = p;
				state.obstacles[11 + i] = p;
			}

			// the chickens
			for (int c = 0; c < 8; c++)
			{
				GameObject chicken = Kit.Go("Chicken" + c, typeof(SphereCollider));
				chicken.tag = "Target";
				chicken.collider.isTrigger = true;
				Kit.Anim(Kit.Go("Model", chicken.transform), "IdleDance", 1f, "IdleCarry", 1f, "Walk", 1f, "Fly", 0.5f);
				((ParticleEmitter)Kit.Go("Feathers", chicken.transform, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter))).emit = false;
				Kit.Add<GallinasChicken>(chicken);
				// The chickens stand in two columns at x = -2 and 2, with even c on the left, and
				// in four rows by the integer division c / 2: c = 5 goes to (2, 0, -1.5).
				chicken.transform.position = new Vector3(c % 2 == 0 ? -2f : 2f, 0f, 4.5f - 3f * (c / 2));
			}
		}
	}
}
