// "Pozole": four players sip soup from their bowls; the first past 50 sips, or the most sips when the 30 s run out, wins.
using UnityEngine;

namespace Scenes
{
	public static class Pozole
	{
		public static void Build()
		{
			Frame.Build();
			// Camera.main returns the camera tagged MainCamera, so one must exist once Frame.Build
			// has run; otherwise reading .gameObject throws a NullReferenceException.
			Kit.Add<CameraShake>(Camera.main.gameObject);
			// FindObjectOfType returns the first active FaceChanger or null, and its face
			// materials are read when the game state is filled in at the end, so the scene needs
			// one by then.
			FaceChanger faces = (FaceChanger)Object.FindObjectOfType(typeof(FaceChanger));

			PozoleAudioContainer audio = Kit.Add<PozoleAudioContainer>(Kit.Go("AudioContainer"));
			audio.mainMusic = Kit.Clip("mus_pozole_loop", 30f);
			audio.eat = Kit.Clips("snd_pozole_eat01", "snd_pozole_eat02");
			audio.finishPozole = Kit.Clip("snd_pozole_finish");
			audio.donaFlorinda = new AudioClip[2];
			audio.surprise = Kit.Clips("snd_pozole_surprise01", "snd_pozole_surprise02");
			audio.kick = Kit.Clip("snd_pozole_kick");
			Kit.Go("PozoleLoadSoundBundle", typeof(PozoleLoadSoundBundle));

			// the steam clouds: the emitters' maxEnergy is how long the steam (and the food splash) lasts
			GameObject steam = Kit.Go("Steam");
			Kit.Go("HeadSteam1", steam.transform, typeof(ParticleEmitter)).particleEmitter.maxEnergy = 1.5f;
			// HeadSteam1 is parented and given its energy before steam reaches Host.Prefab, so
			// whatever Host.Prefab keeps already includes that child.
			Host.Prefab(steam);
			GameObject finalSteam = Kit.Prefab("FinalSteam", typeof(ParticleEmitter));
			GameObject food = Kit.Prefab("PozoleFood", typeof(ParticleEmitter));
			food.particleEmitter.maxEnergy = 1f;
			// The chained assignment switches off all three emitters at once. The Find only
			// succeeds because the child is named exactly "HeadSteam1" above.
			steam.transform.Find("HeadSteam1").particleEmitter.emit = finalSteam.particleEmitter.emit = food.particleEmitter.emit = false;

			GameObject[] players = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Bowl and player share x = -3 + 2i, which gives -3, -1, 1 and 3. Each bowl sits
				// 0.8 up and 1 forward of its player.
				Kit.Go("PozoleBowl" + (i + 1)).transform.position = new Vector3(-3f + 2f * i, 0.8f, 1f);
				GameObject p = Kit.Go("Player" + (i + 1));
				p.transform.position = new Vector3(-3f + 2f * i, 0, 0);
				PozolePlayerActions actions = Kit.Add<PozolePlayerActions>(p);
				// playerNumber runs 1 to 4, one above the index the player gets in the players
				// array.
				actions.playerNumber = i + 1;
				actions.powerNeededToSip = 1.5f;
				// All four players share one food prefab object rather than a copy each.
				actions.foodPrefab = food;
				Kit.Add<PozoleAI>(p);
				Kit.Anim(Kit.Go("Model", p.transform), "idle", 1f, "hot1", 0.8f, "hot2", 1f, "eat", 0.3f, "eatFast", 0.2f, "lose", 1f);
				GameObject spawner = Kit.Go("SteamSpawner", p.transform);
				// SteamPoint is a child of the spawner, which is a child of the player, so the
				// spawn point moves with its player.
				Kit.Add<PozoleSteamSpawner>(spawner).particleSpawnPoint = Kit.Go("SteamPoint", spawner.transform).transform;
				players[i] = p;
			}

			PozoleGameState state = Kit.Add<PozoleGameState>(Kit.Go("PozoleGameState"));
			// The state receives the players in Player1 to Player4 order, and bowls are laid out
			// in the same order.
			state.players = players;
			state.steamPrefab = steam;
			state.finalSteamPrefab = finalSteam;
			state.playersFaces = faces.faceMaterials;
		}
	}
}
