// "Pinata": piñatas drop into the yard; the players walk up to them and hit; each hit throws the hitter a candy, a broken one scatters candies.
using UnityEngine;

namespace Scenes
{
	public static class Pinata
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();
			Camera cam = GameObject.Find("Main Camera").camera;
			// Seven units up and nine back; the next line pitches the camera down 26 degrees
			// toward y 0.
			cam.transform.position = new Vector3(0f, 7f, -9f);
			cam.transform.rotation = Quaternion.Euler(26f, 0f, 0f);
			PinataCameraController camera = Kit.Add<PinataCameraController>(cam.gameObject);
			camera.sceneCenter = Vector3.zero;
			camera.zoomSpeed = 1f;
			camera.maxZoom = 2f;
			camera.minPlayerDistance = 2f;
			camera.maxPlayerDistance = 6f;

			// Players are parented to the Players holder below, and the holders are also handed to
			// the state, the spawner and each player's actions.
			Transform candyHolder = Kit.Go("Candy").transform;
			Transform pinataHolder = Kit.Go("Pinatas").transform;
			Transform players = Kit.Go("Players").transform;

			GameObject master = Kit.Go("PinataGameMaster");
			// Rufino, a child of the game master, carries the Idle clip and four Pull clips.
			Kit.Anim(Kit.Go("Rufino", master.transform), "Idle", 2f, "Pull1", 1f, "Pull2", 1f, "Pull3", 1f, "Pull4", 1f);
			Kit.Add<PinataGameMaster>(master);

			// the candy and the piñata that the spawner copies
			GameObject candy = Kit.Prefab("Candy", typeof(BoxCollider), typeof(PinataCandyController));
			((BoxCollider)candy.collider).size = new Vector3(0.3f, 0.3f, 0.3f);
			candy.collider.isTrigger = true;
			Kit.Go("CandyModel", candy.transform, typeof(MeshRenderer)).renderer.material = new Material((Shader)null);
			PinataCandyController candyController = (PinataCandyController)candy.GetComponent(typeof(PinataCandyController));
			// Each of the three candy materials is a new instance with its own texture.
			candyController.candyMaterials = new Material[] { Material("Candy1"), Material("Candy2"), Material("Candy3") };

			GameObject pinata = Kit.Prefab("Pinata", typeof(BoxCollider), typeof(PinataController));
			((BoxCollider)pinata.collider).center = new Vector3(0f, 1.5f, 0f);
			((BoxCollider)pinata.collider).size = new Vector3(0.6f, 0.8f, 0.6f);
			PinataController pc = (PinataController)pinata.GetComponent(typeof(PinataController));
			pc.hitPoints = 3;
			pc.breakCandy = 6;
			pc.lifeTime = 8f;
			// The spawner receives the piñata as a prefab transform, and the piñata receives the
			// candy the same way.
			pc.candyPrefab = candy.transform;
			GameObject asset = Kit.Go("PinataAsset", pinata.transform);
			Kit.Anim(asset, "Start", 1f, "HitFromLeft", 0.4f, "HitFromRight", 0.4f);
			pc.pinataAsset = asset.transform;
			pc.pinataRenderer = Kit.Go("PinataModel", asset.transform, typeof(MeshRenderer)).renderer;
			pc.shadowAsset = Kit.Go("Shadow", pinata.transform).transform;
			// The explosion is set not to emit when the piñata is made.
			Kit.Go("Explosion", pinata.transform, typeof(ParticleEmitter), typeof(ParticleAnimator)).particleEmitter.emit = false;
			pc.appearSound = Kit.Clip("snd_pinata_appear");
			pc.escapeSound = Kit.Clip("snd_pinata_escape");
			pc.breakSound = Kit.Clip("snd_pinata_break");
			pc.hitSounds = Kit.Clips("snd_pinata_hit1", "snd_pinata_hit2");

			// the four players at the corners of the yard
			Vector3[] starts = { new Vector3(-3f, 0f, 2f), new Vector3(3f, 0f, 2f), new Vector3(-3f, 0f, -2f), new Vector3(3f, 0f, -2f) };
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), players, typeof(CharacterController), typeof(PinataMoveController), typeof(PinataPlayerActions));
				p.tag = "Player";
				p.transform.position = starts[i];
				((CharacterController)p.collider).center = new Vector3(0f, 1f, 0f);
				PinataPlayerActions actions = (PinataPlayerActions)p.GetComponent(typeof(PinataPlayerActions));
				// 1-based, unlike the loop index.
				actions.playerNumber = i + 1;
				actions.pinataHolder = pinataHolder;
			}

			GameObject game = Kit.Go("GameState", typeof(PinataGameState), typeof(PinataSpawner));
			PinataGameState state = (PinataGameState)game.GetComponent(typeof(PinataGameState));
			PinataSpawner spawner = (PinataSpawner)game.GetComponent(typeof(PinataSpawner));
			// characterPrefabs[c] follows this order, from index 0 Chavo through 3 Popis.
			string[] names = { "Chavo", "Quico", "Nhonho", "Popis" };
			state.characterPrefabs = new Transform[4];
			for (int c = 0; c < 4; c++)
			{
				GameObject character = Kit.Prefab(names[c]);
				Kit.Anim(character, "Idle", 1f, "Run", 0.6f, "Left", 0.6f, "Right", 0.6f, "Hit", 0.5f);
				state.characterPrefabs[c] = character.transform;
			}
			// FindObjectOfType gives null when no such object exists; the casts then store null
			// without error.
			state.commonHUD = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			state.hudManager = hud;
			state.audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			state.playerHolder = players;
			state.musicIntro = Kit.Clip("mus_pinata_intro", 4f);
			state.musicLoop = Kit.Clip("mus_pinata_loop", 30f);
			state.pointSound = Kit.Clips("snd_point1", "snd_point2");
			state.playArea = new float[] { 4f, -4f, 3f, -3f };
			spawner.playerHolder = players;
			spawner.pinataHolder = pinataHolder;
			// One piñata type with ratio 100; the two arrays are filled side by side, one entry
			// each.
			spawner.pinataTypes = new Transform[] { pinata.transform };
			spawner.pinataRatios = new int[] { 100 };
			spawner.gamestate = state;
		}

		static Material Material(string texture)
		{
			// A fresh material per call, so the candy materials never share one.
			Material m = new Material((Shader)null);
			m.mainTexture = Kit.Tex(texture);
			return m;
		}
	}
}
