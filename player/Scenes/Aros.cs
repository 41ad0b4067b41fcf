// "Aros": four players toss rings onto a table of 16 bottles (4 rows, a column in front of each player) that the host
// reshuffles; a ring that falls over a bottle's neck scores the bottle's value. Most points when the clock runs out wins.
using UnityEngine;

namespace Scenes
{
	public static class Aros
	{
		// the rows' distance from the players: where the CPU's four throw strengths land a ring (row 0 the farthest)
		static readonly float[] RowZ = { -9.3f, -8.3f, -7.6f, -7.1f };

		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 45f, 10f);
			// Aros reads the clock from "HUDManager" itself
			GameObject.Find("TimerManager").active = false;
			hud.gameObject.AddComponent(typeof(AudioSource));
			TimerManager timer = Kit.Add<TimerManager>(hud.gameObject);
			timer.Limit = 45f;
			timer.DangerTimer = 10f;
			timer.DangerSound = Kit.Clip("snd_danger");
			AudioManager audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Camera.main.transform.position = new Vector3(0, 3, 4);
			ArosCamera camera = Kit.Add<ArosCamera>(Camera.main.gameObject);

			GameObject table = Kit.Go("ArosTable", Kit.Go("Scene").transform);
			ArosTable arosTable = Kit.Add<ArosTable>(table);
			arosTable.enabled = false;
			arosTable.Values = new int[] { 10, 20, 50 };
			arosTable.LapseLimit = 6;
			arosTable.LapsesForBomb = 3;
			arosTable.timer = timer;
			arosTable.audioManager = audioManager;
			arosTable.audioClip = Kit.Clip("snd_aros_table");

			GameObject gs = Kit.Go("GameState");
			ArosGameState state = Kit.Add<ArosGameState>(gs);
			state.PlayersColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };
			state.Music = new AudioClip[] { Kit.Clip("mus_aros_intro", 3f), Kit.Clip("mus_aros_loop", 30f), Kit.Clip("mus_aros_end", 3f) };
			state.cameraScript = camera;
			state.audioManager = audioManager;
			state.commonHUD = common;
			Kit.Add<ArosLoadSoundBundles>(gs);
			arosTable.gameState = state;

			GameObject host = Kit.Go("ArosGamemaster");
			Kit.Anim(host, "Idle", 1f, "Call", 1f, "Hit", 0.5f, "HitEnd", 0.5f, "CallLeft", 1f, "CallRight", 1f, "Scare", 1.5f);
			ArosGameMaster master = Kit.Add<ArosGameMaster>(host);
			master.gameState = state;
			master.gameHUD = hud;
			master.gameTable = arosTable;
			master.mainCamera = camera;
			state.gameMaster = master;
			arosTable.gameMaster = master;

			// the bottles: each swaps its model (regular, charro, bomb, special) on the attach point that moves it
			GameObject[] models = new GameObject[4];
			string[] modelNames = { "Botella", "BotellaCharro", "BotellaBomba", "BotellaEspecial" };
			for (int m = 0; m < 4; m++) models[m] = Kit.Prefab(modelNames[m], typeof(MeshRenderer));
			GameObject[] scores = new GameObject[24];
			for (int s = 0; s < 24; s++) scores[s] = Kit.Prefab("Score" + s);
			GameObject hitEffect = Kit.Prefab("HitEffect", typeof(ParticleEmitter), typeof(ParticleAnimator));
			hitEffect.particleEmitter.emit = false;
			for (int i = 0; i < 16; i++)
			{
				GameObject point = Kit.Go("AttachPointBotellas" + i, table.transform);
				point.transform.position = new Vector3(-1.8f + 1.2f * (i % 4), 0, RowZ[i / 4]);
				GameObject trigger = Kit.Go("ArosBottle", point.transform, typeof(BoxCollider));
				trigger.transform.localPosition = new Vector3(0, 0.5f, 0);
				((BoxCollider)trigger.collider).size = new Vector3(0.5f, 0.2f, 0.3f);
				trigger.collider.isTrigger = true;
				ArosBottle bottle = Kit.Add<ArosBottle>(trigger);
				bottle.bottleNumber = i;
				bottle.bottleMesh = models;
				bottle.bottleTextures = Kit.Texs("Botella10", "Botella20", "Botella50");
				bottle.charroTextures = Kit.Texs("Charro1", "Charro2", "Charro3", "Charro4");
				bottle.bottleSounds = Kit.Clips("snd_aros_bottle01", "snd_aros_bottle02", "snd_aros_bottle03", "snd_aros_crash");
				bottle.scoreElements = scores;
				bottle.hitEffectPrefab = hitEffect;
				bottle.explosion = Kit.Prefab("Explosion");
				bottle.specialBottleEffect = Kit.Prefab("SpecialBottleEffect");
				bottle.audioOnHit = Kit.Clip("snd_aros_hit");
				bottle.audioAparition = Kit.Clip("snd_aros_aparition");
			}

			// the ring: a rigidbody whose collider is a child, as ArosBottle looks for the ring on the collider's parent
			GameObject ring = Kit.Go("Ring", typeof(Rigidbody), typeof(MeshRenderer));
			ArosRing arosRing = Kit.Add<ArosRing>(ring);
			arosRing.ringTextures = Kit.Texs("Aro1", "Aro2", "Aro3", "Aro4");
			arosRing.soundEffects = Kit.Clips("snd_aros_throw01", "snd_aros_throw02", "snd_aros_throw03", "snd_aros_throw04", "snd_aros_throw05");
			((BoxCollider)Kit.Go("RingCollider", ring.transform, typeof(BoxCollider)).collider).size = new Vector3(0.3f, 0.3f, 0.05f);
			Host.Prefab(ring);

			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1));
				p.tag = "Player";
				p.transform.position = new Vector3(-1.8f + 1.2f * i, 1.5f, 0);
				ArosPlayer player = Kit.Add<ArosPlayer>(p);
				player.Ring = ring;
				player.enabled = false;
			}

			// the scores and the clock, shown once "Go" is over
			GameObject gui = Kit.Go("ArosGUI");
			Kit.Add<ArosGUI>(gui).players = new ArosPlayer[4];
			hud.GameGUI = Host.Prefab(gui);
		}
	}
}
