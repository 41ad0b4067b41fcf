// Dianas: a gallery of 9 pop-up targets (3 columns, 3 rows: pointValue 1, 2, 3 from the bottom; the middle row at the
// centre of the screen), two power-up targets at the sides, two lines of sliding targets (a spawner at one end, a garbage trigger at the other), four shooters.
using UnityEngine;

namespace Scenes
{
	public static class Dianas
	{
		public static void Build()
		{
			// Builds the defaults: four-corner HUD, clock counting up, 60 s limit and 10 s of
			// danger.
			HudManager hud = Frame.Build();
			GameObject.Find("Main Camera").transform.position = new Vector3(0, 2.5f, -12);
			Kit.Add<AudioSource>(hud.gameObject);
			// This is a second TimerManager on the HUD object, besides the one Frame.Build
			// creates.
			TimerManager timer = Kit.Add<TimerManager>(hud.gameObject);
			timer.Limit = 60f;
			timer.DangerTimer = 10f;
			timer.DangerSound = Kit.Clip("snd_danger");

			DianasMusicFX music = Kit.Add<DianasMusicFX>(Kit.Go("MusicFX"));
			music.introMusic = Kit.Clip("Dianas_Intro", 3f);
			music.loopMusic = Kit.Clip("Dianas_Loop", 20f);

			CommonRemoteTexturesController cursors = Kit.Add<CommonRemoteTexturesController>(Kit.Go("CommonRemoteTexturesController"));
			// Each set has four textures, one for each player, in player order.
			cursors.normalTextures = Kit.Texs("Cursor1", "Cursor2", "Cursor3", "Cursor4");
			cursors.weaponTextures = Kit.Texs("Weapon1", "Weapon2", "Weapon3", "Weapon4");
			cursors.shotgunTextures = Kit.Texs("Shotgun1", "Shotgun2", "Shotgun3", "Shotgun4");
			cursors.machineGunTextures = Kit.Texs("MachineGun1", "MachineGun2", "MachineGun3", "MachineGun4");

			DianasGameState gameState = Kit.Add<DianasGameState>(Kit.Go("GameState"));
			gameState.woodSnd = Kit.Clip("snd_wood");
			gameState.hitSound = Kit.Clip("snd_hit");
			gameState.powerUpSnd = Kit.Clip("snd_powerup");

			// There are 27 slots: indices 0–8 for pop-ups, 9–24 for aim points along the sliding
			// lines, and 25–26 for the power-up targets.
			gameState.fakeTargets = new DianasFakeTarget[27];
			for (int i = 0; i < 9; i++)
			{
				// Columns fall at x -4, 0, 4 and rows at y -0.5, 2.5, 5.5, and the row gives the
				// value. For example, i = 7 is column 1, row 2, at (0, 5.5, 0) with value 3.
				Vector3 centre = new Vector3(-4 + 4 * (i % 3), -0.5f + 3 * (i / 3), 0);
				gameState.fakeTargets[i] = Fake(centre, Target("Diana" + (i + 1), centre, i / 3 + 1));
			}
			// aim points along the lines of sliding targets
			for (int i = 9; i < 25; i++)
				gameState.fakeTargets[i] = Fake(new Vector3(-7 + 2 * (i % 8), i < 17 ? 8.5f : -3.5f, 0), null);
			// Indices 9–16 form the top line at y 8.5 and 17–24 the bottom line at y -3.5. With i
			// % 8 each line gets the x values -7 to 7 in steps of 2; for example, i = 16 gives x
			// -7. These fakes have no target.
			string[] sides = { "POWERUPDIANASL", "POWERUPDIANASR" };
			GameObject[] powerTargets = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// The power-up targets sit at x -8 and x 8, level with the middle row, and are
				// stored in slots 25 and 26.
				Vector3 centre = new Vector3(i == 0 ? -8 : 8, 2.5f, 0);
				DianasTarget target = Target(sides[i], centre, 9);
				powerTargets[i] = target.gameObject;
				gameState.fakeTargets[25 + i] = Fake(centre, target);
			}

			GameObject[] sliding = new GameObject[4];
			for (int v = 0; v < 4; v++)
			{
				sliding[v] = Kit.Prefab("SlidingTarget" + v, typeof(BoxCollider), typeof(Rigidbody), typeof(DianasTarget), typeof(DianasDynamicTarget));
				((BoxCollider)sliding[v].collider).size = new Vector3(2.4f, 2.4f, 0.2f);
				sliding[v].rigidbody.useGravity = false;
				sliding[v].rigidbody.isKinematic = true;
				((DianasTarget)sliding[v].GetComponent(typeof(DianasTarget))).pointValue = v;
			}
			GameObject[] powerUps = { Kit.Prefab("MachineGunPowerUp"), Kit.Prefab("ShotgunPowerUp") };
			foreach (GameObject p in powerUps) Kit.Anim(Kit.Go("Model", p.transform), "Spin", 1f);
			for (int line = 0; line < 2; line++)
			{
				// The top line spawns at x 10 with direction 1, and the bottom line spawns at x
				// -10 with direction -1.
				float y = line == 0 ? 8.5f : -3.5f, from = line == 0 ? 10 : -10;
				DianasSpawner spawner = Kit.Add<DianasSpawner>(Kit.Go("Spawner" + (line + 1)));
				spawner.transform.position = new Vector3(from, y, 0);
				spawner.targetPrefab = sliding;
				spawner.powerUP = powerUps;
				spawner.powerTargets = powerTargets;
				spawner.newTime = 2f;
				spawner.lineDirection = line == 0 ? 1 : -1;
				GameObject garbage = Kit.Go("Garbage" + (line + 1), typeof(BoxCollider), typeof(DianasGarbage));
				// -from × 1.2 puts each garbage trigger at the opposite end: x -12 for the top
				// line and x 12 for the bottom. Both lie past the aim points' -7..7 span.
				garbage.transform.position = new Vector3(-from * 1.2f, y, 0);
				((BoxCollider)garbage.collider).size = new Vector3(1, 4, 4);
				garbage.collider.isTrigger = true;
			}

			GameObject bullet = Kit.Prefab("Bullet", typeof(Rigidbody), typeof(AudioSource), typeof(DianasBullet));
			((DianasBullet)bullet.GetComponent(typeof(DianasBullet))).bullethit = Kit.Clips("snd_bullethit1", "snd_bullethit2", "snd_bullethit3", "snd_bullethit4", "snd_bullethit5", "snd_bullethit6");
			// All four players share these score prefabs.
			GameObject[] scores = { Kit.Prefab("Score15"), Kit.Prefab("Score25"), Kit.Prefab("Score35"), Kit.Prefab("Score45") };
			gameState.players = new GameObject[4];
			gameState.playersScripts = new DianasPlayer[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject player = Kit.Go("Player" + (i + 1), typeof(AudioSource), typeof(DianasPlayer));
				DianasPlayer shooter = (DianasPlayer)player.GetComponent(typeof(DianasPlayer));
				// Each shooter starts disabled.
				shooter.enabled = false;
				// Player numbers are zero-based here, 0 to 3.
				shooter.playerNumber = i;
				shooter.bullet = bullet;
				// The clips are shot, machine gun, reload and shotgun, in that order.
				shooter.shoot = Kit.Clips("snd_shot", "snd_machinegun", "snd_reload", "snd_shotgun");
				shooter.scoreElements = scores;
				shooter.hitDelay = 0.5f;
				gameState.players[i] = player;
				gameState.playersScripts[i] = shooter;
			}
		}

		// A pop-up target (or a power-up holder, value 9), tagged "Balloon" by DianasStaticTarget: a hit turns it a quarter
		// about x, its box as wide each way so that it stays a target.
		static DianasTarget Target(string name, Vector3 centre, int value)
		{
			// The box is 2.4 on every side.
			GameObject go = Kit.Go(name, typeof(BoxCollider), typeof(Rigidbody), typeof(DianasTarget), typeof(DianasStaticTarget));
			go.transform.position = centre;
			((BoxCollider)go.collider).size = new Vector3(2.4f, 2.4f, 2.4f);
			go.rigidbody.isKinematic = true;
			((DianasStaticTarget)go.GetComponent(typeof(DianasStaticTarget))).hideTime = 2f;
			DianasTarget target = (DianasTarget)go.GetComponent(typeof(DianasTarget));
			target.isStatic = true;
			target.pointValue = value;
			return target;
		}

		/// <summary>
		/// myTarget is null for the aim points along the sliding lines.
		/// </summary>
		static DianasFakeTarget Fake(Vector3 position, DianasTarget target)
		{
			DianasFakeTarget fake = Kit.Add<DianasFakeTarget>(Kit.Go("FakeTarget"));
			fake.transform.position = position;
			fake.myTarget = target;
			return fake;
		}
	}
}
