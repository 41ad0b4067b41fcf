// "Ralnevex": the dunk tank. One player sits on the chair over the water, the other three aim the three guns' target
// machines at "ColliderTarget" and shoot; a hit dunks the victim and the next player takes the chair, four rounds.
using UnityEngine;

namespace Scenes
{
	public static class Ralnevex
	{
		public static void Build()
		{
			Frame.Build();
			Camera.main.transform.position = new Vector3(1, 2.5f, -10);
			// Colours are indexed by player: red, blue, green, yellow. The same entry colours both
			// that player's button material and horn-ball material.
			Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow };

			GameObject gs = Kit.Go("RalnevexGameState");
			RalnevexGameState state = Kit.Add<RalnevexGameState>(gs);
			RalnevexSelection selection = Kit.Add<RalnevexSelection>(gs);
			// The victim counter starts at 1. The RalnevexPlayer numbers set further down run 0 to
			// 3.
			state.currentPlayerVictim = 1;
			state.buttons = new Material[4];
			state.hornBalls = new Material[4];
			for (int i = 0; i < 4; i++)
			{
				// Each player gets two separate shaderless materials, named by player number and
				// tinted with its colour.
				state.buttons[i] = new Material((Shader)null); state.buttons[i].name = "Button_P" + (i + 1); state.buttons[i].color = colors[i];
				state.hornBalls[i] = new Material((Shader)null); state.hornBalls[i].name = "HornBall_P" + (i + 1); state.hornBalls[i].color = colors[i];
			}
			state.musicClip = Kit.Clip("mus_ralnevex_loop", 60f);
			state.intro = Kit.Clip("mus_ralnevex_intro", 3f);
			// The four character lose arrays hold two null entries each; no clip is assigned here.
			state.chavoLose = new AudioClip[2]; state.quicoLose = new AudioClip[2];
			state.nonoLose = new AudioClip[2]; state.popisLose = new AudioClip[2];
			state.loseSPK = Kit.Clip("spk_lose"); state.rewardSPK = Kit.Clip("spk_reward"); state.generalRewardSPK = Kit.Clip("spk_general_reward");
			state.snd_tumba_target_fall = Kit.Clip("snd_tumba_target_fall", 1.5f);
			state.snd_ralnevex_bell = Kit.Clip("snd_ralnevex_bell");
			state.snd_globos_splash = Kit.Clips("snd_globos_splash01", "snd_globos_splash02");
			Kit.Go("RalnevexLoadSoundBundles", typeof(RalnevexLoadSoundBundles));
			RalnevexAudioContainer audio = Kit.Add<RalnevexAudioContainer>(Kit.Go("RalnevexAudioContainer"));
			audio.metal = Kit.Clips("snd_tumba_metal01", "snd_tumba_metal02");
			audio.awardShort = Kit.Clips("snd_award_short");

			// the target: the chair and the four characters that sit on it in turn
			GameObject target = Kit.Go("ColliderTarget", typeof(BoxCollider));
			target.transform.position = new Vector3(0, 2, 6);
			((BoxCollider)target.collider).size = new Vector3(2, 2, 2);
			// The 2×2×2 cube at (0, 2, 6) is a trigger, so objects pass into it and raise trigger
			// events instead of bouncing off.
			target.collider.isTrigger = true;
			RalnevexHitTarget hitTarget = Kit.Add<RalnevexHitTarget>(target);
			hitTarget.faceChanger = (FaceChanger)Object.FindObjectOfType(typeof(FaceChanger));
			// The chair is a child of the target at local z 3, which puts it at world (0, 2, 9).
			GameObject chair = Kit.Go("Chair", target.transform, typeof(MeshRenderer));
			chair.transform.localPosition = new Vector3(0, 0, 3);
			// Setting a tag that isn't defined in the project's tag list throws in Unity, so
			// "Chair" must exist there.
			chair.tag = "Chair";
			for (int i = 1; i <= 4; i++)
			{
				GameObject asset = Kit.Go("PlayerAsset" + i, target.transform);
				// All four character assets share local (0, 1.5, 3), world (0, 3.5, 9), right
				// above the chair, so they overlap at one spot.
				asset.transform.localPosition = new Vector3(0, 1.5f, 3);
				GameObject model = Kit.Go("Model", asset.transform, typeof(MeshRenderer));
				Kit.Anim(model, "Idle", 1f, "Warning", 0.5f, "Fall", 1f);
				RalnevexPlayerAnimation anim = Kit.Add<RalnevexPlayerAnimation>(model);
				anim.animations = new Animations[3];
				string[] clips = { "Idle", "Warning", "Fall" };
				for (int a = 0; a < 3; a++)
				{
					anim.animations[a] = new Animations();
					// The enum value is cast from the index, so AnimationPlayer's values 0, 1 and
					// 2 must line up with Idle, Warning and Fall in that order.
					anim.animations[a].enumAnimation = (AnimationPlayer)a;
					anim.animations[a].nameAnimation = clips[a];
				}
			}
			WaterSplasher water = Kit.Add<WaterSplasher>(Kit.Go("Water", typeof(BoxCollider)));
			// The water box centres at (0, -3, 9), under the chair's x and z. It spans y from -4
			// to -2 and 10 units on each side.
			water.transform.position = new Vector3(0, -3, 9);
			((BoxCollider)water.collider).size = new Vector3(10, 2, 10);
			water.collider.isTrigger = true;
			water.particles = Kit.Prefab("Splash", typeof(ParticleEmitter));
			water.splashSound = Kit.Clip("snd_splash");

			// the guns, each with its target machine, and the projectile they shoot
			GameObject projectile = Kit.Prefab("Projectile", typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody));
			projectile.collider.isTrigger = true;
			((SphereCollider)projectile.collider).radius = 0.25f;
			// A kinematic rigidbody is not moved by gravity or collisions, so only code moves the
			// projectile.
			projectile.rigidbody.isKinematic = true;
			RalnevexShootProjectile shot = Kit.Add<RalnevexShootProjectile>(projectile);
			shot.increment = 0.04f;
			shot.particles = Kit.Prefab("Impact", typeof(ParticleEmitter));
			shot.snd_tumba_impact_target = Kit.Clips("snd_tumba_impact_target01");
			shot.snd_tumba_impact_wood = Kit.Clips("snd_tumba_impact_wood01");
			for (int g = 1; g <= 3; g++)
			{
				GameObject gun = Kit.Go("Gun" + g, typeof(AudioSource));
				// x = 4g - 8 places guns 1 to 3 at -4, 0 and 4, one for each of the three
				// shooters.
				gun.transform.position = new Vector3(4 * g - 8, 0, -6);
				Kit.Go("button", gun.transform, typeof(MeshRenderer));
				Kit.Go("bbutton", gun.transform, typeof(MeshRenderer));
				Kit.Go("hornBall", gun.transform, typeof(MeshRenderer));
				GameObject pivot = Kit.Go("pivotProjectile", gun.transform);
				pivot.transform.localPosition = new Vector3(0, 0.5f, 0.5f);
				RalnevexLaunchProjectile launcher = Kit.Add<RalnevexLaunchProjectile>(gun);
				// All three launchers share the same projectile prefab and its settings.
				launcher.projectile = projectile;
				launcher.pivotProjectile = pivot.transform;
				launcher.scaleDown = 0.5f;
				launcher.snd_tumba_canon = Kit.Clips("snd_tumba_canon01");
				launcher.snd_tumba_charge = Kit.Clip("snd_tumba_charge");
				RalnevexLookAtTarget cannon = Kit.Add<RalnevexLookAtTarget>(Kit.Go("Cannon", gun.transform));
				cannon.ralnevexLaunchProjectile = launcher;
				GameObject machine = Kit.Go("TargetMachine", gun.transform);
				// This sets the world position, not the local one, so every target machine starts
				// on the target's centre (0, 2, 6) whatever its gun's position.
				machine.transform.position = new Vector3(0, 2, 6);
				RalnevexSmoothFollow2D follow = Kit.Add<RalnevexSmoothFollow2D>(machine);
				follow.positionLimit1 = new Vector2(-5, 6);
				follow.positionLimit2 = new Vector2(5, -2);
				follow.errorRange = 0.05f;
				follow.currentSpeed = 90f;
				follow.RotateEngrane1 = Kit.Go("Engrane1", machine.transform).transform;
				follow.RotateEngrane2 = Kit.Go("Engrane2", machine.transform).transform;
			}

			selection.ralnevexPlayer = new RalnevexPlayer[4];
			for (int i = 0; i < 4; i++)
			{
				RalnevexPlayer p = Kit.Add<RalnevexPlayer>(Kit.Go("Player" + (i + 1)));
				// playerNumber is 0-based here, while the object names run Player1 to Player4.
				p.playerNumber = i;
				selection.ralnevexPlayer[i] = p;
			}

			// the HUD's sequence and the fade while the victim changes
			RalnevexGameHud gameHud = Kit.Add<RalnevexGameHud>(Kit.Go("GameHud"));
			// The fade is a child of the HUD object and carries its own Animation component beside
			// the renderer.
			GameObject fade = Kit.Go("MidleFade", gameHud.transform, typeof(MeshRenderer), typeof(Animation));
			fade.renderer.material = new Material((Shader)null);
			RalnevexMaterialAlphaAnimation alpha = Kit.Add<RalnevexMaterialAlphaAnimation>(fade);
			alpha.isLoopOne = true;
			alpha.timeAlphaEnd = 2f;
			// The HUD is handed the alpha-animation component rather than the fade object itself.
			gameHud.fade = alpha;
		}
	}
}
