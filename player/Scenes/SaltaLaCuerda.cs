// "SaltaLaCuerda": jump rope. Four players in a row, the rope (its "Idle" clip moves the collider tagged "Target" round
// a circle through the players' triggers), Paty watching, and the camera's intro that starts the game.
using UnityEngine;

namespace Scenes
{
	public static class SaltaLaCuerda
	{
		public static void Build()
		{
			Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 30f, 10f);
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Host.Prefab(common.gameObject);	// the GUI manager makes the HUD of the game from it

			// the camera's intro: it zooms out looking at its target, which follows the path
			Camera cam = Camera.main;
			cam.transform.position = new Vector3(0, 2, -8);
			GameObject camTarget = Kit.Go("CameraTarget");
			camTarget.transform.position = new Vector3(0, 1, 0);
			SaltaLaCuerdaCameraController camera = Kit.Add<SaltaLaCuerdaCameraController>(cam.gameObject);
			camera.target = camTarget.transform;
			camera.targetPath = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				camera.targetPath[i] = Kit.Go("CameraPath" + (i + 1)).transform;
				camera.targetPath[i].position = new Vector3(0, 1 + 0.5f * i, 0);
			}

			SaltaLaCuerdaManager manager = Kit.Add<SaltaLaCuerdaManager>(Kit.Go("SaltaLaCuerdaManager"));
			GameObject gui = Kit.Prefab("GUIManager", typeof(AudioSource));
			SaltaLaCuerdaGUIManager guiManager = Kit.Add<SaltaLaCuerdaGUIManager>(gui);
			guiManager.commonHUDPrefab = common;
			guiManager.limitTime = 30f;
			guiManager.dangerTime = 10f;
			guiManager.dangerTimeAudio = Kit.Clip("snd_danger_time");
			manager.GUIManager = gui;
			manager.chavo = Model("Chavo");
			manager.quico = Model("Quico");
			manager.nono = Model("Nono");
			manager.popis = Model("Popis");
			Kit.Go("SaltaLaCuerdaLoadSoundBundles", typeof(SaltaLaCuerdaLoadSoundBundles));
			SaltaLaCuerdaAudioContainer audio = Kit.Add<SaltaLaCuerdaAudioContainer>(Kit.Go("SaltaLaCuerdaAudioContainer"));
			audio.laCuerdaMusic = Kit.Clip("mus_salta_la_cuerda_loop", 60f);
			audio.dianasMusicStart = Kit.Clip("mus_salta_la_cuerda_start", 2f);
			audio.ropeSound = Kit.Clip("snd_rope");
			audio.falling = Kit.Clips("snd_falling01", "snd_falling02");
			audio.award = Kit.Clip("snd_award");
			audio.lose = Kit.Clip("snd_lose");
			audio.jaimito = new AudioClip[2];

			// the players in a row, each with its trigger and the marker over it
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(BoxCollider), typeof(Rigidbody));
				p.transform.position = new Vector3(2 * i - 3, 0, 0);
				BoxCollider box = (BoxCollider)p.collider;
				box.center = new Vector3(0, 0.5f, 0);
				box.size = new Vector3(0.6f, 1f, 0.6f);
				box.isTrigger = true;
				p.rigidbody.isKinematic = true;
				SaltaLaCuerdaPlayer player = Kit.Add<SaltaLaCuerdaPlayer>(p);
				player.playerNumber = i + 1;
				GameObject marker = Kit.Go("Target" + (i + 1));
				Kit.Anim(marker, "Take 001", 1f);
				player.target = Kit.Add<TarController>(marker);
				player.target.Player = p.transform;
				player.target.height = 2.5f;
			}

			// the rope: its "Idle" clip turns the collider round the circle of radius 1.5 whose bottom is at the players' feet,
			// from the bottom, 24 turns of 1.2 s of the clip; its events raise the rope's speed at the top of every fourth turn
			// from the eighth (the rope's own speed, 0.6, makes a turn last 2 s), and Jaimito speaks at the last step
			SaltaLaCuerdaRope rope = Kit.Add<SaltaLaCuerdaRope>(Kit.Go("Rope"));
			rope.point = camTarget.transform;
			rope.pressA = Kit.Tex("PressA");
			rope.ropeSound = Kit.Clip("snd_rope");
			rope.jaimitoSound = Kit.Clips("voice_jaimito01");
			GameObject ropeCollider = Kit.Go("RopeCollider", rope.transform, typeof(BoxCollider));
			((BoxCollider)ropeCollider.collider).size = new Vector3(9f, 0.2f, 0.2f);
			ropeCollider.tag = "Target";
			float turn = 1.2f, radius = 1.5f;
			int turns = 24;
			AnimationClip idle = new AnimationClip("Idle", turns * turn);
			Keyframe[] y = new Keyframe[12 * turns + 1], z = new Keyframe[12 * turns + 1];
			for (int k = 0; k <= 12 * turns; k++)
			{
				float a = (k + 6) * Mathf.PI / 6f, w = 2f * Mathf.PI / turn, t = k * turn / 12f;
				y[k] = new Keyframe(t, radius + radius * Mathf.Cos(a), -radius * Mathf.Sin(a) * w, -radius * Mathf.Sin(a) * w);
				z[k] = new Keyframe(t, radius * Mathf.Sin(a), radius * Mathf.Cos(a) * w, radius * Mathf.Cos(a) * w);
			}
			idle.SetCurve("RopeCollider", typeof(Transform), "localPosition.y", new AnimationCurve(y));
			idle.SetCurve("RopeCollider", typeof(Transform), "localPosition.z", new AnimationCurve(z));
			float[] speeds = { 0.7f, 0.8f, 0.9f };
			for (int i = 0; i < speeds.Length; i++)
				idle.AddEvent(Event((7.5f + 4 * i) * turn, "SetVelocity", speeds[i]));
			idle.AddEvent(Event((7.5f + 4 * (speeds.Length - 1)) * turn, "PlayJaimitoSound", 0));
			Animation ropeAnimation = Kit.Add<Animation>(rope.gameObject);
			ropeAnimation.playAutomatically = false;
			ropeAnimation.AddClip(idle, "Idle");

			GameObject paty = Kit.Go("Paty");
			paty.transform.position = new Vector3(5, 0, 1);
			Kit.Anim(paty, "JumpClap", 1f, "JumpHappy", 1f, "Clap", 1f, "Cheer", 1f);
			Kit.Add<SaltaLaCuerdaPaty>(paty);
		}

		// An animation event: at this time of its clip, the function of that name is called on the animated object
		static AnimationEvent Event(float time, string functionName, float floatParameter)
		{
			AnimationEvent e = new AnimationEvent();
			e.time = time;
			e.functionName = functionName;
			e.floatParameter = floatParameter;
			return e;
		}

		// A character's model, which the manager copies onto its player
		static Transform Model(string name)
		{
			GameObject model = Kit.Prefab(name);
			Kit.Anim(model, "Idle", 1f, "JumpBeginning", 0.3f, "Jumping", 0.4f, "JumpEnding", 0.3f, "Falling", 1f, "IdleLose", 1f);
			return model.transform;
		}
	}
}
