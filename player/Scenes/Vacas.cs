// "Vacas": four players in turn run at a row of cows and leapfrog into it; the cows knocked down are the score.
using UnityEngine;

namespace Scenes
{
	public static class Vacas
	{
		/// <summary>
		/// Builds the scene with both camera scripts off, then links the state, pool, cows, players
		/// and HUD to one another.
		/// </summary>
		public static void Build()
		{
			// The frame's HUD is used twice below: for the pause fade and as the state's gameHUD.
			HudManager hud = Frame.Build();
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Camera cam = GameObject.Find("Main Camera").camera;
			cam.transform.position = new Vector3(-76f, 3f, 8f);
			VacasCamera cowCamera = Kit.Add<VacasCamera>(cam.gameObject);
			// Both camera behaviours are added turned off. The cow gets the follow camera and the
			// state gets the zoom-out.
			cowCamera.enabled = false;
			VacasCameraZoomOut zoomOut = Kit.Add<VacasCameraZoomOut>(cam.gameObject);
			zoomOut.enabled = false;

			VacasGameState state = Kit.Add<VacasGameState>(Kit.Go("GameState"));
			zoomOut.vacasGameState = state;
			zoomOut.gameState = state.gameObject;
			VacasPool pool = Kit.Add<VacasPool>(Kit.Go("VacasPool"));

			// the first cow, and the model that the pool copies for the rest of the row
			GameObject vaca = Kit.Go("Vaca", typeof(AudioSource));
			// The first cow stands at x 15, z 14.13, rolled to 359 degrees about z.
			vaca.transform.position = new Vector3(15f, 0f, 14.13f);
			vaca.transform.rotation = Quaternion.Euler(0, 0, 359);
			vaca.audio.clip = Kit.Clip("snd_vaca_cry", 2f);
			VacasCow cow = Kit.Add<VacasCow>(vaca);
			cow.cowAnimation = Kit.Anim(Kit.Go("VacaModel", vaca.transform), "Idle1", 1f, "Idle2", 1f, "Caida", 0.5f, "CaidaIdle", 1f);
			// The dirt emitter is a separate object, not a child of the cow, and starts with
			// emission off.
			cow.vacaDirt = Kit.Go("VacaDirt", typeof(ParticleEmitter));
			cow.vacaDirt.particleEmitter.emit = false;
			// The hit effect is a child of the cow and also starts off.
			cow.hitEffect = (ParticleEmitter)Kit.Go("HitEffect", vaca.transform, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
			cow.hitEffect.emit = false;
			cow.scoreSounds = Kit.Clips("snd_score1", "snd_score2");
			cow.cameraCow = cowCamera;
			cow.pool = pool;
			cow.gameState = state;
			// The model the pool copies carries its own clone behaviour and the same four clips as
			// the first cow.
			GameObject cowModel = Kit.Prefab("Cow", typeof(VacasCloneBehaviour));
			Kit.Anim(Kit.Go("VacaModel", cowModel.transform), "Idle1", 1f, "Idle2", 1f, "Caida", 0.5f, "CaidaIdle", 1f);
			pool.firstCow = cow;
			pool.cowModel = cowModel;

			// the cow counter
			VacasGameHUD cowHud = Kit.Add<VacasGameHUD>(Kit.Go("GameHUD"));
			// The background and the face share a centre; the face is smaller (96 against 128) and
			// starts with CowIcon0.
			cowHud.cowBackground = Kit.GuiTex("CowBackground", "CowBackground", 0.5f, 0.85f, new Rect(-64, -64, 128, 128), cowHud.transform);
			cowHud.cowFace = Kit.GuiTex("CowFace", "CowIcon0", 0.5f, 0.85f, new Rect(-48, -48, 96, 96), cowHud.transform);
			cowHud.CowIcons = Kit.Texs("CowIcon0", "CowIcon1", "CowIcon2");
			// Ten digit textures, so numbers[d] is the texture for digit d.
			cowHud.numbers = Kit.Texs("Number0", "Number1", "Number2", "Number3", "Number4", "Number5", "Number6", "Number7", "Number8", "Number9");
			// Both counter images stay hidden until the game shows them.
			cowHud.cowBackground.enabled = cowHud.cowFace.enabled = false;
			cowHud.textPosition = new Rect(0.47f, 0.1f, 48, 64);
			cowHud.PauseFadeReference = hud.fadePause;

			// the four players, waiting in a queue for their turn
			state.player = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1), typeof(Rigidbody));
				// The queue runs leftwards from x -60 in steps of 2 (-60, -62, -64, -66) at z 18.
				p.transform.position = new Vector3(-60f - 2f * i, 0.42f, 18f);
				// A yaw of 90 degrees turns each player to face +x, towards the cows.
				p.transform.rotation = Quaternion.Euler(0, 90, 0);
				// Gravity is off, so the Rigidbody does not pull the player down on its own.
				p.rigidbody.useGravity = false;
				VacasPlayer vp = Kit.Add<VacasPlayer>(p);
				// Player numbers here run from 0 to 3.
				vp.playerNumber = i;
				vp.gameState = state;
				vp.pool = pool;
				vp.dirtEffect = (ParticleEmitter)Kit.Go("Dirt", p.transform, typeof(ParticleEmitter)).GetComponent(typeof(ParticleEmitter));
				vp.dirtEffect.emit = false;
				Kit.Anim(Kit.Go("Model", p.transform), "IdleWait", 1f, "Run", 0.6f, "Trot", 0.8f, "startJump", 0.5f, "finishJump", 0.8f);
				// Every VacasPlayer starts disabled, waiting for its turn.
				vp.enabled = false;
				state.player[i] = p;
			}

			// the marker over the player in play
			GameObject target = Kit.Go("Target");
			Kit.Anim(target, "Take 001", 1f);
			Kit.Go("TargetQuad", target.transform, typeof(MeshRenderer)).renderer.material = new Material((Shader)null);
			TarController tar = Kit.Add<TarController>(target);
			// The marker starts over player 0, 3 units up.
			tar.Player = state.player[0].transform;
			tar.height = 3f;

			// the "next turn" banner
			TurnHandler turns = Kit.Add<TurnHandler>(Kit.Go("TurnHandler"));
			GameObject title = Kit.Go("TitleAnim", turns.transform);
			Kit.Anim(title, "Intro", 0.5f, "Outro", 0.5f);
			// The turn title and the player picture each sit under their own animated parent, so
			// each can come in and go out separately.
			turns.titleGUI = Kit.GuiTex("TurnTitle", null, 0.5f, 0.6f, new Rect(-160, -32, 320, 64), title.transform);
			GameObject character = Kit.Go("PlayerAnim", turns.transform);
			Kit.Anim(character, "Intro", 0.5f, "Outro", 0.5f);
			turns.playerGUI = Kit.GuiTex("TurnPlayer", null, 0.5f, 0.45f, new Rect(-128, -64, 256, 128), character.transform);

			GameObject aid = Kit.GuiTex("ButtonAid", "ButtonAid_A", 0.8f, 0.3f, new Rect(-48, -48, 96, 96)).gameObject;
			Kit.Anim(aid, "Press", 0.5f);
			// The A-button aid is a GUITexture with a Press clip and its own script.
			Kit.Add<ButtonAid>(aid);

			state.gameHUD = hud;
			state.hudVacas = cowHud;
			// The music list is intro then loop.
			state.MusicClips = new AudioClip[] { Kit.Clip("mus_vacas_intro", 4f), Kit.Clip("mus_vacas_loop", 30f) };
			state.targetController = tar;
			state.zoomOut = zoomOut;
			// The AudioManager must already be in the scene; it is found by type.
			state.audioManager = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
			state.pool = pool;
			state.firstCow = cow;
			state.hudController = common;
			// There are three target textures, one fewer than the players.
			state.targetColors = Kit.Texs("Target2", "Target3", "Target4");
		}
	}
}
