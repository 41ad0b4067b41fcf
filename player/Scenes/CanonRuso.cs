// CanonRuso: eight fuses in a row before the camera's "Fuses" view, the cannon "Canon Base/Canon" behind them,
// Don Ramón's intro and flight, four players (CanonrusoPlayer, disabled until the game enables them).
using UnityEngine;

namespace Scenes
{
	public static class CanonRuso
	{
		public static void Build()
		{
			Frame.Build();

			CanonrusoCamera camera = Kit.Add<CanonrusoCamera>(GameObject.Find("Main Camera"));
			// names and places are parallel arrays, so each target takes the place at its index:
			// "Fuses" is at (0, 1, -6) and "GoRamon" at (0, 6, 10).
			string[] names = { "Init", "Startup 1", "Startup 2", "Fuses", "Fuses2", "Canon", "Final", "GoRamon" };
			Vector3[] places = { new Vector3(0, 6, -16), new Vector3(0, 3, -10), new Vector3(2, 2, -8), new Vector3(0, 1, -6),
				new Vector3(0, 1, -4), new Vector3(0, 3, 4), new Vector3(0, 4, 2), new Vector3(0, 6, 10) };
			GameObject targets = Kit.Go("CameraTargets");
			camera.targets = new Transform[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				camera.targets[i] = Kit.Go(names[i], targets.transform).transform;
				camera.targets[i].position = places[i];
			}

			// The canon is made as a child of "Canon Base", and its world position is set after
			// that.
			GameObject canon = Kit.Go("Canon", Kit.Go("Canon Base").transform, typeof(CanonrusoCanon));
			canon.transform.position = new Vector3(0, 1, 8);
			Kit.Anim(canon, "Fire", 1.5f);
			Kit.Go("DonRamon@Intro");

			CanonRusoSound sound = Kit.Add<CanonRusoSound>(Kit.Go("CanonRusoSound"));
			sound.mainMusic = Kit.Clip("CanonRuso_Loop", 30f);
			sound.soundIntro = Kit.Clip("CanonRuso_Intro", 4f);
			sound.voiceRamonOtro = Kit.Clip("voice_ramon_otro", 2f);
			sound.soundSparkles = Kit.Clip("CanonRuso_Sparkles", 2f);
			sound.soundStar = Kit.Clip("CanonRuso_Star", 1f);

			GameObject gameObject = Kit.Go("CanonRuso", typeof(CanonrusoGame), typeof(CanonrusoFuseSelection));
			CanonrusoGame game = (CanonrusoGame)gameObject.GetComponent(typeof(CanonrusoGame));
			game.startHudDelay = 5;
			game.initialPhaseDuration = 2;
			game.playerColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };
			game.fliyingRamon = Kit.Go("FlyingRamon").transform;
			game.fliyingRamon.position = new Vector3(0, 6, 14);
			game.destello = Kit.Go("Destello").transform;
			for (int i = 0; i < 8; i++)
			{
				GameObject fuse = Kit.Go("Fuse" + (i + 1), typeof(BoxCollider), typeof(CanonrusoFuseButton));
				// Eight fuses one unit apart at x -3.5 to 3.5; fuse i + 1 fills index i of both
				// Fuses3D and fusesButtonState.
				fuse.transform.position = new Vector3(-3.5f + i, 0, 0);
				((BoxCollider)fuse.collider).size = new Vector3(0.5f, 1.5f, 0.2f);
				game.Fuses3D[i] = fuse.transform;
				game.fusesButtonState[i] = (CanonrusoFuseButton)fuse.GetComponent(typeof(CanonrusoFuseButton));
			}
			for (int i = 0; i < 4; i++)
			{
				CanonrusoPlayer player = Kit.Add<CanonrusoPlayer>(Kit.Go("Player" + (i + 1)));
				// Each player starts disabled, with its index and its own "Fire" object.
				player.enabled = false;
				player.playerIndex = i;
				player.CanonRusoGameState = game;
				player.fire = Kit.Go("Fire" + (i + 1));
				game.playerRef[i] = player;
			}
		}
	}
}
