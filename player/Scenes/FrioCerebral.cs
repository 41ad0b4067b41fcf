// FrioCerebral: four players in a row, each with an ice cream cone, a thermometer and a snow head that shows while
// frozen; the face colours are the materials by character that the sips turn blue.
using UnityEngine;

namespace Scenes
{
	public static class FrioCerebral
	{
		public static void Build()
		{
			// Builds the default frame, with the clock counting up.
			HudManager hud = Frame.Build();
			Kit.Add<CameraZoom>(GameObject.Find("Main Camera"));
			Kit.Add<AudioSource>(hud.gameObject);
			// This is a second TimerManager, on the HUD object, besides Frame's own.
			TimerManager timer = Kit.Add<TimerManager>(hud.gameObject);
			timer.Limit = 60f;
			timer.DangerTimer = 10f;
			timer.DangerSound = Kit.Clip("snd_danger");

			FrioCerebralAudioContainer audio = Kit.Add<FrioCerebralAudioContainer>(Kit.Go("AudioContainer"));
			audio.eat = Kit.Clips("snd_frio_eat01", "snd_frio_eat02");
			audio.freeze = Kit.Clip("snd_frio_freeze");
			audio.defreeze = Kit.Clips("snd_frio_defreeze");
			audio.mainMusic = Kit.Clip("FrioCerebral_Loop", 20f);
			audio.mainMusicEnd = Kit.Clip("FrioCerebral_End", 2f);
			// The array is allocated with two empty slots; nothing is assigned to it here.
			audio.donaFlorinda = new AudioClip[2];
			audio.surprise = Kit.Clips("snd_frio_surprise");
			audio.kick = Kit.Clip("snd_frio_kick");
			audio.steal = Kit.Clips("snd_frio_steal");
			Kit.Go("FrioCerebralLoadSoundBundles", typeof(FrioCerebralLoadSoundBundles));

			GameObject[] players = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(FrioCerebralPlayerActions), typeof(FrioCerebralAI));
				// The players stand at x -3, -1, 1 and 3, with z 5.
				p.transform.position = new Vector3(-3f + 2f * i, 0, 5);
				FrioCerebralPlayerActions actions = (FrioCerebralPlayerActions)p.GetComponent(typeof(FrioCerebralPlayerActions));
				actions.playerNumber = i + 1;
				actions.playerIceCream = Kit.Go("IceCream" + (i + 1), p.transform).transform;
				actions.playerIceCream.localScale = Vector3.one;
				GameObject thermometer = Kit.Go("Thermometer" + (i + 1), p.transform, typeof(CommonThermometerController));
				((CommonThermometerController)thermometer.GetComponent(typeof(CommonThermometerController))).myIndicator = Kit.Go("Indicator", thermometer.transform).transform;
				actions.myThermometer = thermometer.transform;
				Kit.Anim(Kit.Go("Model", p.transform), "idle", 1f, "eat", 0.3f, "eatFast", 0.2f, "idleFreeze", 1f, "win", 2f, "lose", 2f);
				GameObject snow = Kit.Go("SnowHead", p.transform, typeof(FrioCerebralSnowHeadReference));
				Transform head = Kit.Go("SnowHeadMesh", snow.transform).transform;
				// At scale zero the snow head mesh is not visible until it is scaled up.
				head.localScale = Vector3.zero;
				((FrioCerebralSnowHeadReference)snow.GetComponent(typeof(FrioCerebralSnowHeadReference))).myHead = head;
				players[i] = p;
			}

			FrioCerebralGameState state = Kit.Add<FrioCerebralGameState>(Kit.Go("FrioCerebralGameState"));
			// The game state is built with tunning off.
			state.tunning = false;
			state.players = players;
			state.playersFaces = new Material[4];
			// There is one material per character, in player order.
			for (int c = 0; c < 4; c++) state.playersFaces[c] = new Material((Shader)null);
			state.snowParticles = Kit.Prefab("SnowParticles").transform;
			state.finishParticles = Kit.Prefab("FinishParticles").transform;
			state.eatParticles = Kit.Prefab("EatParticles").transform;
		}
	}
}
