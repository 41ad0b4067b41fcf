// EncuentraLaBolita: the five capsules "Object01".."Object05" stand on a circle of the roulette, which turns about y;
// the camera looks down on them from above, zooming between two points while they spin.
using UnityEngine;

namespace Scenes
{
	public static class EncuentraLaBolita
	{
		public static void Build()
		{
			// Builds the default frame; the returned HudManager is not kept.
			Frame.Build();
			Transform cam = GameObject.Find("Main Camera").transform;
			// The camera sits 9 up and 7 back, pitched 52 degrees down at the roulette.
			cam.position = new Vector3(0, 9, -7);
			cam.rotation = Quaternion.Euler(52, 0, 0);
			EncuentraLaBolitaCameraZoom zoom = Kit.Add<EncuentraLaBolitaCameraZoom>(cam.gameObject);
			zoom.start = Kit.Go("CameraStart").transform;
			// The start marker copies the camera's initial position, while the end marker is
			// closer, at (0, 7, -5.4). Neither marker is given a rotation.
			zoom.start.position = cam.position;
			zoom.end = Kit.Go("CameraEnd").transform;
			zoom.end.position = new Vector3(0, 7, -5.4f);

			EncuentraLaBolitaAudioContainer audio = Kit.Add<EncuentraLaBolitaAudioContainer>(Kit.Go("AudioContainer"));
			audio.mechanism = Kit.Clip("snd_elb_mechanism", 2f);
			audio.capsuleOpening = Kit.Clip("snd_elb_capsule");
			audio.semaphore = Kit.Clip("snd_elb_semaphore");
			audio.steal = Kit.Clips("voice_elb_steal01");
			audio.surprise = Kit.Clips("voice_elb_surprise01");
			audio.mainMusicLoop = Kit.Clip("EncuentraLaBolita_Loop", 20f);
			audio.mainMusicEnd = Kit.Clip("EncuentraLaBolita_End", 2f);
			audio.snd_inferfas_presscontinue = Kit.Clip("snd_inferfas_presscontinue");

			GameObject roulette = Kit.Go("Roulette", typeof(EncuentraLaBolitaRouletteBehavior));
			EncuentraLaBolitaRouletteBehavior rouletteBehavior = (EncuentraLaBolitaRouletteBehavior)roulette.GetComponent(typeof(EncuentraLaBolitaRouletteBehavior));
			rouletteBehavior.destroyParticles = Kit.Prefab("DestroyCandyParticles").transform;
			GameObject balls = Kit.Go("RouletteBalls", roulette.transform);
			Kit.Anim(balls, "close", 0.5f, "open", 0.5f);
			rouletteBehavior.rouletteBalls = balls.transform;

			// All five capsules and their caps share this one material, so a change to it shows on
			// every capsule.
			Material capsuleColour = new Material((Shader)null);
			capsuleColour.mainTexture = Kit.Tex("Capsule");
			EncuentraLaBolitaCapsuleBehavior[] capsules = new EncuentraLaBolitaCapsuleBehavior[5];
			for (int i = 0; i < 5; i++)
			{
				// The capsules are 72 degrees apart on a circle of radius 3, starting at 90
				// degrees. For example, i = 0 gives (0, 0, 3), on the far side from the camera,
				// and i = 1 (162 degrees) gives about (-2.85, 0, 0.93).
				float angle = (90 + 72 * i) * Mathf.Deg2Rad;
				GameObject c = Kit.Go("Object0" + (i + 1), roulette.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(EncuentraLaBolitaCapsuleBehavior));
				c.tag = "Target";
				c.transform.position = new Vector3(3 * Mathf.Cos(angle), 0, 3 * Mathf.Sin(angle));
				((BoxCollider)c.collider).size = new Vector3(1.2f, 1.2f, 1.2f);
				c.renderer.sharedMaterial = capsuleColour;
				EncuentraLaBolitaCapsuleBehavior capsule = (EncuentraLaBolitaCapsuleBehavior)c.GetComponent(typeof(EncuentraLaBolitaCapsuleBehavior));
				capsule.myCap = Kit.Go("Cap", c.transform, typeof(MeshRenderer));
				capsule.myCap.renderer.sharedMaterial = capsuleColour;
				// Five anchors lie along the capsule's local x at -0.4, -0.2, 0, 0.2 and 0.4. The
				// ap array is not allocated here, so it must already hold five slots.
				for (int a = 0; a < 5; a++)
				{
					capsule.ap[a] = Kit.Go("Anchor" + (a + 1), c.transform);
					capsule.ap[a].transform.localPosition = new Vector3(0.2f * (a - 2), 0, 0);
				}
				capsules[i] = capsule;
			}

			GameObject semaphore = Kit.Go("Semaphore", typeof(MeshRenderer), typeof(EncuentraLaBolitaSemaphore));
			semaphore.renderer.sharedMaterial = new Material((Shader)null);

			EncuentraLaBolitaGameState state = Kit.Add<EncuentraLaBolitaGameState>(Kit.Go("EncuentraLaBolitaGameState"));
			state.tunning = false;
			state.capsulas = capsules;
			GameObject candy = Kit.Prefab("Candy");
			// The candy prefab carries the "Balloon" tag.
			candy.tag = "Balloon";
			state.candyPrefab = candy.transform;
			state.createCandyParticlesPrefab = Kit.Prefab("CreateCandyParticles").transform;
			state.playersObject = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Each cursor object has both the cursor behaviour and the AI component.
				GameObject p = Kit.Go("PlayerCursor" + (i + 1), typeof(EncuentraLaBolitaCursorBehavior), typeof(EncuentraLaBolitaAI));
				EncuentraLaBolitaCursorBehavior cursor = (EncuentraLaBolitaCursorBehavior)p.GetComponent(typeof(EncuentraLaBolitaCursorBehavior));
				cursor.playerNumber = i + 1;
				// Each player gets a separate material, textured "Capsule_P1" to "Capsule_P4".
				cursor.myColor = new Material((Shader)null);
				cursor.myColor.mainTexture = Kit.Tex("Capsule_P" + (i + 1));
				state.playersObject[i] = p;
			}

			GameObject rounds = Kit.Go("Rounds");
			Kit.Anim(rounds, "Intro", 0.5f, "Outro", 0.5f);
			// The label is 256 by 64, centred at (0.5, 0.7), under the animated "Rounds" object.
			// It gets three pairs of next-round and final-round textures and starts hidden.
			RoundsManager roundsManager = Kit.Add<RoundsManager>(Kit.GuiTex("RoundsLabel", null, 0.5f, 0.7f, new Rect(-128, -32, 256, 64), rounds.transform).gameObject);
			roundsManager.siguienteRonda = Kit.Tex("SiguienteRonda");
			roundsManager.rondaFinal = Kit.Tex("RondaFinal");
			roundsManager.nextRound = Kit.Tex("NextRound");
			roundsManager.finalRound = Kit.Tex("FinalRound");
			roundsManager.proximaRodada = Kit.Tex("ProximaRodada");
			roundsManager.rodadaFinal = Kit.Tex("RodadaFinal");
			roundsManager.guiTexture.enabled = false;
			state.roundsGUITexture = roundsManager.gameObject;
		}
	}
}
