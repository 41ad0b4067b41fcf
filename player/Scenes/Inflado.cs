// "Inflado": four players pump their pig balloons, tie them, and watch them fly and deflate; the last with air wins.
using UnityEngine;

namespace Scenes
{
	public static class Inflado
	{
		public static void Build()
		{
			// This is the Frame.Build overload with a HUD type, a clock type and two numbers; its
			// 15 equals the pumpTime of 15 set below.
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 15f, 4f);
			// The 128-pixel inset is centred on its point, half the screen across and 0.3 up. Its
			// Blink clip is added with autoplay turned off.
			GameObject aid = Kit.GuiTex("ButtonAid", "ButtonAid_Release", 0.5f, 0.3f, new Rect(-64, -64, 128, 128)).gameObject;
			Kit.Anim(aid, "Blink", 0.5f);

			InfladoGameState state = Kit.Add<InfladoGameState>(Kit.Go("GameState"));
			state.hudManager = hud;
			state.commonHUD = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			state.buttonAid = Kit.Add<ButtonAid>(aid);
			state.audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			state.pumpMusicLoop = Kit.Clip("mus_inflado_pump", 30f);
			state.flyMusicLoop = Kit.Clip("mus_inflado_fly", 30f);
			state.releaseSound = Kit.Clip("snd_release");
			state.pumpTime = 15;
			string[] characters = { "Chavo", "Quico", "Nono", "Popis" };
			state.characterPrefabs = new Transform[4];
			// Prefab index c follows the order Chavo, Quico, Nono, Popis.
			for (int c = 0; c < 4; c++) state.characterPrefabs[c] = Kit.Prefab(characters[c], typeof(MeshRenderer)).transform;

			GameObject sky = Kit.Go("FakeSky", typeof(MeshRenderer));
			sky.renderer.material = new Material((Shader)null);
			state.fakeSky = Kit.Add<InfladoFakeSkyControler>(sky);
			state.fakeSky.offsetSpeed = 0.2f;
			GameObject lookAt = Kit.Go("CameraLookAt");
			lookAt.transform.position = new Vector3(0, 5, 3);

			// the balloons and the players that pump them
			state.playerHolder = Kit.Go("Players").transform;
			state.balloonHolder = Kit.Go("Balloons").transform;
			for (int i = 0; i < 4; i++)
			{
				GameObject b = Kit.Go("Balloon" + (i + 1), state.balloonHolder);
				// Balloon i sits at x = 2i - 3, so -3, -1, 1 and 3. Its player stands at the same
				// x, at z = 2 rather than 3.
				b.transform.position = new Vector3(2 * i - 3, 0.5f, 3);
				GameObject pig = Kit.Go("Pig", b.transform, typeof(MeshRenderer));
				pig.renderer.material = new Material((Shader)null);
				Kit.Anim(pig, "Idle1", 1f, "Pop1", 0.5f, "Idle2", 1f, "Pop2", 0.5f, "Idle3", 1f);
				InfladoBalloonController balloon = Kit.Add<InfladoBalloonController>(b);
				balloon.audioManager = state.audioManager;
				balloon.pumpSounds = Kit.Clips("snd_pump01", "snd_pump02");
				balloon.emptySounds = Kit.Clips("snd_empty01");
				// Three pig textures, one for each size.
				balloon.balloonTextures = Kit.Texs("Pig_Normal", "Pig_Medium", "Pig_Big");
				balloon.cameraLookAt = lookAt.transform;
				balloon.deflateSpeed = 1f;

				// Players are children of the Players holder and balloons of the Balloons holder,
				// and the state keeps both holders.
				GameObject p = Kit.Go("Player" + (i + 1), state.playerHolder);
				p.transform.position = new Vector3(2 * i - 3, 0, 2);
				Kit.Anim(Kit.Go("Pump", p.transform), "Idle", 1f, "Pump", 0.2f);
				InfladoPlayerActions actions = Kit.Add<InfladoPlayerActions>(p);
				actions.balloon = balloon;
				// playerNumber is 1-based while the loop index is 0-based: Player1, made with i =
				// 0, gets playerNumber 1.
				actions.playerNumber = i + 1;
			}
		}
	}
}
