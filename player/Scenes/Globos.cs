// "Globos": four water guns, each in front of its column of four tubes ("Tubes/Column1..4", "Tube1..4" from the bottom);
// one tube of a column is open at a time and holds a balloon that the stream fills until it pops.
using UnityEngine;

namespace Scenes
{
	public static class Globos
	{
		public static void Build()
		{
			Frame.Build();
			GlobosGameHud gameHud = Kit.Add<GlobosGameHud>(Kit.Go("GameHUD"));
			gameHud.timeForRound = 30;
			gameHud.timeInitialAlarm = 20;

			GlobosIncidental incidental = Kit.Add<GlobosIncidental>(Kit.Go("GlobosIncidental"));
			incidental.globoExplo = Kit.Clips("snd_globo_explo01", "snd_globo_explo02");
			incidental.globoInfla = Kit.Clips("snd_globo_infla01", "snd_globo_infla02");
			incidental.globoDrops = Kit.Clips("snd_globo_drops01", "snd_globo_drops02");
			incidental.globosPen = Kit.Clips("snd_globos_pen01");
			incidental.globosSurprice = Kit.Clips("snd_globos_surprice01", "snd_globos_surprice02");
			incidental.Waterflow = Kit.Clip("snd_waterflow", 2f);
			incidental.reward = Kit.Clip("snd_reward");

			GlobosGameState state = Kit.Add<GlobosGameState>(Kit.Go("GameState"));
			state.mainMusic = Kit.Clip("mus_globos", 60f);
			state.myPathCam = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				state.myPathCam[i] = Kit.Go("CameraPath" + (i + 1)).transform;
				state.myPathCam[i].position = new Vector3(0, 4 - 2 * i, -14 + 4 * i);
			}

			// a balloon, and the bursts of its pop
			GameObject ballon = Kit.Prefab("Ballon", typeof(MeshRenderer), typeof(GlobosBallon));
			GameObject explosion = Kit.Prefab("BallonExplosion", typeof(ParticleEmitter));
			explosion.particleEmitter.emit = false;
			GameObject explosionWater = Kit.Prefab("BallonExplosionWater", typeof(ParticleEmitter));
			explosionWater.particleEmitter.emit = false;

			// the guns 8 m before their columns; the CPU's angles 47, 38, 29 and 20 degrees aim at Tube1..4
			GameObject tubes = Kit.Go("Tubes");
			float[] heights = new float[4];
			for (int t = 0; t < 4; t++) heights[t] = 8f * Mathf.Tan((45f - (47f - 9f * t)) * Mathf.Deg2Rad);
			state.players = new GlobosPlayer[4];
			for (int c = 0; c < 4; c++)
			{
				float x = 4 * c - 6;
				GameObject column = Kit.Go("Column" + (c + 1), tubes.transform);
				column.transform.position = new Vector3(x, 0, 8);
				for (int t = 0; t < 4; t++)
				{
					GameObject tube = Kit.Go("Tube" + (t + 1), column.transform, typeof(BoxCollider));
					tube.transform.localPosition = new Vector3(0, heights[t], 0);
					((BoxCollider)tube.collider).size = new Vector3(1.2f, 1.2f, 1f);
					Kit.Go("luz", tube.transform, typeof(MeshRenderer));
					Kit.Go("boca", tube.transform);
					GameObject position = Kit.Go("positionBallon", tube.transform);
					Kit.Add<GlobosSpawn>(position).ballon = ballon;
					GlobosTarget target = Kit.Add<GlobosTarget>(tube);
					target.PlayerNumber = c;
					target.positionBallon = position.transform;
					target.ballonExplosion = explosion;
					target.ballonExplosionWater = explosionWater;
				}
				Kit.Add<GlobosActivateTube>(column);

				GameObject gun = Kit.Go("Player " + c, typeof(ParticleEmitter));
				gun.transform.position = new Vector3(x, 0, 0);
				GlobosPlayer player = Kit.Add<GlobosPlayer>(gun);
				player.Player = c;
				player.waterGun = gun;
				player.enabled = false;
				state.players[c] = player;
			}
		}
	}
}
