// "Wakamole": four balls roll over a walled board of moles; a ball that rolls over a showing mole scores.
using UnityEngine;

namespace Scenes
{
	public static class Wakamole
	{
		/// <summary>
		/// Builds the board, walls, moles and balls. Both the manager and the camera controller go
		/// on the main camera object.
		/// </summary>
		public static void Build()
		{
			HudManager hud = Frame.Build();
			GameObject cam = GameObject.Find("Main Camera");
			WakamoleManager manager = Kit.Add<WakamoleManager>(cam);
			manager.commonHUD = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			manager.moleParticles = Kit.Prefab("MoleParticles", typeof(ParticleEmitter));
			manager.moleParticles.particleEmitter.emit = false;
			// Colours are indexed 0 to 3: red, blue, green, yellow.
			manager.playersColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };

			WakamoleAudioContainer sounds = Kit.Add<WakamoleAudioContainer>(Kit.Go("WakamoleAudioContainer"));
			sounds.musicMole = Kit.Clip("mus_wakamole", 30f);
			// The same laugh clip fills both fields.
			sounds.moleLaugh = sounds.moleLaughSound = Kit.Clip("snd_mole_laugh");
			sounds.chokedMole = Kit.Clip("snd_mole_choked");
			sounds.chokedSounds = Kit.Clips("snd_choked1", "snd_choked2");
			sounds.boingSounds = Kit.Clips("snd_boing1", "snd_boing2");
			sounds.award = Kit.Clips("snd_award");
			sounds.awardGold = Kit.Clip("snd_award_gold");
			sounds.surprise = Kit.Clips("snd_surprise");
			sounds.goldenMole = Kit.Clip("snd_golden_mole");

			// the board: a floor of 16 x 12 in walls; each wall's edge trigger lies just inside the wall, so a ball
			// is in it only while it pushes into the wall
			Solid("Board", new Vector3(0f, -0.5f, 0f), new Vector3(16f, 1f, 12f));
			// The board covers x ±8 and z ±6, so walls centred at ±8.5 and ±6.5, each 1 thick,
			// stand just outside it.
			Vector3[] walls = { new Vector3(-8.5f, 0.5f, 0f), new Vector3(8.5f, 0.5f, 0f), new Vector3(0f, 0.5f, -6.5f), new Vector3(0f, 0.5f, 6.5f) };
			for (int w = 0; w < 4; w++)
			{
				// The side walls are 14 long and the end walls 18, so the end walls cover the
				// corners.
				Vector3 size = w < 2 ? new Vector3(1f, 2f, 14f) : new Vector3(18f, 2f, 1f);
				Solid("Wall" + (w + 1), walls[w], size);
				GameObject edge = Kit.Go("Edge" + (w + 1), typeof(BoxCollider), typeof(WakamoleEdges));
				// Each edge is moved 0.01 outward along its wall's axis. For wall 1 at x -8.5 the
				// edge is centred at -8.51, so its inner face is at -8.01, just behind the wall's
				// face at -8.
				edge.transform.position = walls[w] + new Vector3(walls[w].x, 0f, walls[w].z).normalized * 0.01f;
				((BoxCollider)edge.collider).size = size;
				edge.collider.isTrigger = true;
			}

			// nine moles in a grid
			for (int m = 0; m < 9; m++)
			{
				GameObject go = Kit.Go("Mole" + (m + 1), typeof(BoxCollider));
				// m % 3 picks the column (x -4, 0, 4) and m / 3 the row (z -3, 0, 3). Mole 5 (m =
				// 4) is at the centre.
				go.transform.position = new Vector3(-4f + 4f * (m % 3), 0f, -3f + 3f * (m / 3));
				((BoxCollider)go.collider).center = new Vector3(0f, 0.5f, 0f);
				((BoxCollider)go.collider).size = new Vector3(1.2f, 2f, 1.2f);
				go.collider.isTrigger = true;
				GameObject model = Kit.Go("MoleModel", go.transform, typeof(SkinnedMeshRenderer));
				WakaMoleMole mole = Kit.Add<WakaMoleMole>(go);
				mole.mole = model.transform;
				mole.mesh = (SkinnedMeshRenderer)model.renderer;
				mole.moleAnimation = Kit.Anim(model, "Idle1", 1f, "Idle2", 1.2f, "Entrada", 0.5f, "Salida", 0.5f, "Golpe", 0.6f);
				// Each mole has two normal materials plus a gold one, all built with a null
				// shader.
				mole.moleMaterial = new Material[] { new Material((Shader)null), new Material((Shader)null) };
				mole.goldMaterial = new Material((Shader)null);
			}

			// the four balls, one near each corner
			WakamoleCameraController camera = Kit.Add<WakamoleCameraController>(cam);
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(Rigidbody), typeof(SphereCollider));
				p.tag = "Player";
				// Even i goes left (x -6) and i < 2 goes far (z 4.5). Player 1 is at (-6, 0.5,
				// 4.5) and player 4 is at (6, 0.5, -4.5).
				p.transform.position = new Vector3(i % 2 == 0 ? -6f : 6f, 0.5f, i < 2 ? 4.5f : -4.5f);
				// A light ball with drag 1 slows down soon after it is pushed.
				p.rigidbody.mass = 0.02f;
				p.rigidbody.drag = 1f;
				// Player numbers run from 1 to 4.
				Kit.Add<WakamolePlayer>(p).playerNumber = i + 1;
				// The mesh script sits two levels down: Player, then Ball, then BallMesh.
				Kit.Add<WakamoleBall>(Kit.Go("BallMesh", Kit.Go("Ball", p.transform).transform, typeof(SkinnedMeshRenderer)));
				// players is indexed, not assigned, so the controller must already give it four
				// slots.
				camera.players[i] = p.transform;
			}

			// the intro: the camera flies down a path to its place over the board
			camera.pathCamera = Path("CameraPath", new Vector3(0f, 30f, -30f), new Vector3(0f, 18f, -16f), new Vector3(0f, 14f, -11f));
			camera.pathTarget = Path("TargetPath", new Vector3(0f, 5f, 10f), new Vector3(0f, 2f, 4f), new Vector3(0f, 0f, 0f));
			camera.pathExtended = Kit.Go("CameraPathExtended").transform;
			camera.pathExtended.position = new Vector3(0f, 12f, -10f);
			camera.target = Kit.Go("CameraTarget").transform;
			camera.objectC = Kit.Go("BoardCentre").transform;
			camera.staticXPosition = 0f;
			// The static Y position is -11, the same as the z of the camera path's last point.
			camera.staticYPosition = -11f;
		}

		/// <summary>
		/// A box collider with a MeshRenderer, placed and sized; it is not a trigger.
		/// </summary>
		static void Solid(string name, Vector3 position, Vector3 size)
		{
			GameObject go = Kit.Go(name, typeof(BoxCollider), typeof(MeshRenderer));
			go.transform.position = position;
			((BoxCollider)go.collider).size = size;
		}

		/// <summary>
		/// Makes one empty object per point, named name1 to nameN, in order; with no points it
		/// returns an empty array.
		/// </summary>
		static Transform[] Path(string name, params Vector3[] points)
		{
			Transform[] path = new Transform[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				path[i] = Kit.Go(name + (i + 1)).transform;
				path[i].position = points[i];
			}
			return path;
		}
	}
}
