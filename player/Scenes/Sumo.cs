// "Sumo": four bouncing balls on a ring of three levels; the two outer levels fall away in turn and a ball that falls is out.
using UnityEngine;

namespace Scenes
{
	public static class Sumo
	{
		/// <summary>
		/// Height is the level of the ring, the centre, the edge and the waypoints, and the camera
		/// looks at it. The balls start 2 above it.
		/// </summary>
		const float Height = 3f;

		public static void Build()
		{
			// The 60 s down clock with 10 s of danger matches the limit and danger times given to
			// SumoGUIManager below.
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 60f, 10f);
			// SumoGUIManager puts up its own copy of the CommonHUD when the game starts
			CommonHUD commonHud = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Host.Prefab(commonHud.gameObject);
			GameObject cam = GameObject.Find("Main Camera");
			cam.transform.position = new Vector3(0f, 16f, -15f);
			// LookAt runs after the move, so the camera from (0, 16, -15) aims at (0, 3, 0).
			cam.transform.LookAt(new Vector3(0f, Height, 0f));
			Kit.Add<SumoCameraController>(cam);

			SumoAudioContainer sounds = Kit.Add<SumoAudioContainer>(Kit.Go("SumoAudioContainer"));
			sounds.musicSumo = Kit.Clip("mus_sumo", 30f);
			sounds.chokedSounds = Kit.Clips("snd_choked1", "snd_choked2");
			sounds.boingSounds = Kit.Clips("snd_boing1", "snd_boing2");
			sounds.platformSound = Kit.Clip("snd_platform");
			sounds.blocksSounds = Kit.Clips("snd_block1", "snd_block2");
			sounds.magicianSound = Kit.Clip("snd_magician");
			sounds.magicianStartingSound = Kit.Clip("snd_magician_start");
			sounds.reward = Kit.Clips("snd_reward");
			sounds.greatFalling = Kit.Clip("snd_great_falling");

			// the ring: three levels of 20 blocks (the level is the last digit of the parent's name) around a centre that stays
			GameObject stomp = Kit.Prefab("FloorStomp", typeof(ParticleEmitter));
			stomp.particleEmitter.emit = false;
			for (int level = 1; level <= 3; level++)
			{
				GameObject parent = Kit.Go("Level" + level);
				// Rotating -90° about x maps local z to world +y and local y to world -z. Each
				// level's circle therefore lies flat, and the local z of Height becomes world
				// height 3.
				parent.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
				// The radii are 10, 7.5 and 5 for levels 1 to 3, so level 1 is the outer ring and
				// level 3 the inner one.
				float r = 12.5f - 2.5f * level;
				for (int k = 1; k <= 20; k++)
				{
					// Angles of 18k for k = 1 to 20 give 18° up to 360°, closing the circle at one
					// block every 18°.
					float angle = 18f * k;
					GameObject block = Kit.Go("Block" + k, parent.transform, typeof(MeshRenderer));
					block.transform.localPosition = new Vector3(r * Mathf.Cos(angle * Mathf.Deg2Rad), r * Mathf.Sin(angle * Mathf.Deg2Rad), Height);
					block.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
					// The radial length 0.35r gives 3.5, 2.625 and 1.75, so inner blocks are
					// shorter.
					block.transform.localScale = new Vector3(2.5f, 0.35f * r, 0.5f);
					Kit.Go("Helper", block.transform).transform.localPosition = new Vector3(0f, 0f, 0.5f);
				}
				SumoField field = Kit.Add<SumoField>(Kit.Go("Field", parent.transform));
				field.floorStomp = stomp;
				field.platformFallingSound = Kit.Clip("snd_platform_falling");
				field.blockFallingSounds = Kit.Clips("snd_block_falling");
			}
			GameObject centre = Kit.Go("Center", typeof(BoxCollider), typeof(MeshRenderer));
			centre.transform.position = new Vector3(0f, Height, 0f);
			((BoxCollider)centre.collider).size = new Vector3(8f, 0.5f, 8f);
			GameObject edge = Kit.Go("Edge");
			// The edge lies on the x axis past level 1's radius of 10.
			edge.transform.position = new Vector3(11.25f, Height, 0f);

			GameObject floor = Kit.Go("SumoFloor", typeof(BoxCollider));
			((BoxCollider)floor.collider).size = new Vector3(60f, 2f, 60f);
			// The 60 × 2 × 60 trigger spans y -1 to 1, below the ring at 3, where falling balls
			// end up.
			floor.collider.isTrigger = true;
			Kit.Add<SumoFloor>(floor).greatFalling = Kit.Clip("snd_great_falling");

			// the four balls on the middle level
			GameObject smoke = Kit.Prefab("PropulsionEffect", typeof(ParticleEmitter), typeof(SumoParticlesEffect));
			for (int i = 0; i < 4; i++)
			{
				// Angles of 45°, 135°, 225° and 315° put the balls on the diagonals at radius 7.5,
				// level 2's radius, and 2 above the ring at y 5.
				float angle = (45f + 90f * i) * Mathf.Deg2Rad;
				GameObject p = Kit.Go("Player" + (i + 1), typeof(Rigidbody), typeof(SphereCollider));
				p.tag = "Player";
				p.transform.position = new Vector3(7.5f * Mathf.Cos(angle), Height + 2f, 7.5f * Mathf.Sin(angle));
				p.rigidbody.mass = 0.02f;
				p.rigidbody.drag = 0.5f;
				SumoPlayer player = Kit.Add<SumoPlayer>(p);
				player.playerNumber = i + 1;
				player.propulsionEffect = smoke.transform;
				Kit.Add<SumoBall>(Kit.Go("BallMesh", Kit.Go("Ball", p.transform).transform, typeof(SkinnedMeshRenderer)));
			}

			GameObject magician = Kit.Go("SumoGameMaster");
			// The magician starts at y -10, under the floor trigger.
			magician.transform.position = new Vector3(0f, -10f, 0f);
			Kit.Anim(Kit.Go("Magician", magician.transform), "Take 001", 1.5f);
			SumoGameMaster master = Kit.Add<SumoGameMaster>(magician);
			master.particles = Kit.Prefab("MagicSmoke", typeof(ParticleEmitter)).transform;
			master.particles.particleEmitter.emit = false;
			master.center = centre.transform;
			master.wayPoints = new Transform[4];
			for (int w = 0; w < 4; w++)
			{
				master.wayPoints[w] = Kit.Go("WayPoint" + (w + 1)).transform;
				// w = 0 to 3 gives (14, 14), (-14, 14), (14, -14) and (-14, -14) in x and z. These
				// are the corners of a square, listed so that 0 and 3 are diagonal rather than in
				// order round it.
				master.wayPoints[w].position = new Vector3(w % 2 == 0 ? 14f : -14f, Height, w < 2 ? 14f : -14f);
			}

			GameObject gui = Kit.Prefab("SumoGUIManager", typeof(AudioSource), typeof(SumoGUIManager));
			SumoGUIManager guiManager = (SumoGUIManager)gui.GetComponent(typeof(SumoGUIManager));
			guiManager.commonHUDPrefab = commonHud;
			guiManager.limitTime = 60f;
			guiManager.dangerTime = 10f;
			guiManager.dangerTimeAudio = Kit.Clip("snd_danger");

			SumoManager manager = Kit.Add<SumoManager>(Kit.Go("SumoManager"));
			manager.GUIManager = gui;
			manager.center = centre.transform;
			manager.edge = edge.transform;
			manager.fadeOut = Kit.Go("FadeOut", typeof(MeshRenderer));
			manager.timeRemining = 12f;
			manager.chavo = Character("Chavo");
			manager.quico = Character("Quico");
			manager.nono = Character("Nono");
			manager.popis = Character("Popis");
			// The colours follow player order: red, blue, green, yellow.
			manager.playersColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };
		}

		static Transform Character(string name)
		{
			GameObject c = Kit.Prefab(name);
			// The animations go on the prefab's "Model" child, not on its root.
			Kit.Anim(Kit.Go("Model", c.transform), "IdleJump1", 0.5f, "IdleJump2", 0.5f, "StartJumping1", 0.3f, "StartJumping2", 0.3f);
			return c.transform;
		}
	}
}
