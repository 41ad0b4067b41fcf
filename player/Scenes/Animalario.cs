// "Animalario": a target animal is set on three rings (head, body, tail; six faces 60° apart); each player turns the
// three rings of its own cryptex to match it, and the first to match scores. Most points when the clock runs out wins.
using UnityEngine;

namespace Scenes
{
	public static class Animalario
	{
		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 60f, 10f);
			Camera.main.transform.position = new Vector3(-10, 5, 0);

			GameObject m = Kit.Go("AnimalarioManager", typeof(AudioSource));
			AnimalarioManager manager = Kit.Add<AnimalarioManager>(m);
			manager.hudManager = hud;
			manager.timeManager = (TimerManager)GameObject.Find("TimerManager").GetComponent(typeof(TimerManager));
			manager.audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			manager.audioReward = Kit.Clip("snd_animalario_reward");
			manager.points = 10;
			AnimalarioAudioClips clips = Kit.Add<AnimalarioAudioClips>(Kit.Go("AnimalarioAudioClips"));
			clips.audioClips = new AudioClip[] { Kit.Clip("mus_animalario_loop", 60f), Kit.Clip("snd_animalario_turn", 0.3f), Kit.Clip("snd_animalario_match"), Kit.Clip("snd_animalario_figure") };
			clips.audioClipsRandom = Kit.Clips("voice_festejo01", "voice_festejo02", "voice_festejo03", "voice_festejo04", "voice_festejo05", "voice_festejo06");
			manager.audioClips = clips;

			// the target cryptex
			manager.mainCryptex = new AnimalarioMainCryptex[3];
			AnimalarioMainCryptex[] target = new AnimalarioMainCryptex[3];
			string[] parts = { "Head", "Body", "Tail" };
			for (int r = 0; r < 3; r++)
			{
				GameObject ring = Kit.Go("Main" + parts[r], typeof(MeshRenderer));
				ring.transform.position = new Vector3(0, 3, 0.6f - 0.6f * r);
				target[r] = Kit.Add<AnimalarioMainCryptex>(ring);
				target[r].texturePack1 = Kit.Tex("Animales1");
				target[r].texturePack2 = Kit.Tex("Animales2");
			}
			manager.head = target[0];
			manager.body = target[1];
			manager.tail = target[2];

			// the players' cryptex: three rings, all on the same face at the start, and the character that turns them
			GameObject particles = Kit.Prefab("StarParticles", typeof(ParticleEmitter));
			particles.particleEmitter.emit = false;
			manager.playerObjects = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(AudioSource));
				p.transform.position = new Vector3(0, 0, 6f - 4f * i);
				AnimalarioCryptex[] rings = new AnimalarioCryptex[3];
				for (int r = 0; r < 3; r++)
				{
					GameObject ring = Kit.Go(parts[r], p.transform, typeof(MeshRenderer));
					ring.transform.localPosition = new Vector3(0, 1, 0.6f - 0.6f * r);
					ring.transform.localEulerAngles = new Vector3(30, 270, 270);
					rings[r] = Kit.Add<AnimalarioCryptex>(ring);
				}
				GameObject character = Kit.Go("Character", p.transform);
				Kit.Anim(character, "MovementUp", 0.25f, "MovementDown", 0.25f);
				Kit.Add<AnimalarioCharacterAnimation>(character);
				AnimalarioPlayer player = Kit.Add<AnimalarioPlayer>(p);
				player.head = rings[0];
				player.body = rings[1];
				player.tail = rings[2];
				player.particles = particles.particleEmitter;
				player.walkSlowAudio = Kit.Clip("snd_walk_slow");
				player.walkNormalAudio = Kit.Clip("snd_walk_normal");
				player.walkFastAudio = Kit.Clip("snd_walk_fast");
				manager.playerObjects[i] = p;
			}
		}
	}
}
