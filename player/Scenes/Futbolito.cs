// "Futbolito": a table football (long in x, goals at both ends) with eight rods of three puppets, the ball dropped at
// the table's side, and the camera coming down from above the table.
using UnityEngine;

namespace Scenes
{
	public static class Futbolito
	{
		/// <summary>
		/// Each rod is a world-space box collider under the "Futbolito" object. The table's top is
		/// at y = 2 (centre 1.5, height 1), and the side walls' inner faces sit at z = ±4, the
		/// table's half depth.
		/// </summary>
		public static void Build()
		{
			HudManager hud = Frame.Build();
			// GameObject.Find returns null when no object has this name, so this depends on a
			// "Main Camera" already being in the scene by this point.
			GameObject cam = GameObject.Find("Main Camera");
			cam.transform.position = new Vector3(0f, 25f, -8f);
			Kit.Add<CameraShake>(cam);
			FutbolitoCameraManager camera = Kit.Add<FutbolitoCameraManager>(cam);
			GameObject fadeIn = Kit.Go("FadeIn");
			fadeIn.active = false;

			// the table: its top at y = 2, side walls and the ends beside the goal mouths tagged "Edge"
			GameObject futbolito = Kit.Go("Futbolito");
			Box("Table", false, new Vector3(0f, 1.5f, 0f), new Vector3(17f, 1f, 8f), futbolito.transform);
			foreach (float z in new float[] { -4.5f, 4.5f }) Box("Wall", false, new Vector3(0f, 2.5f, z), new Vector3(19f, 3f, 1f), futbolito.transform).tag = "Edge";
			// Each end piece spans 2.5 in z around ±2.75, covering 1.5..4 on either side. That
			// leaves a mouth 3 wide at |z| < 1.5, the depth of each goal trigger.
			foreach (float x in new float[] { -9f, 9f })
				foreach (float z in new float[] { -2.75f, 2.75f }) Box("End", false, new Vector3(x, 2.5f, z), new Vector3(1f, 3f, 2.5f), futbolito.transform).tag = "Edge";
			// These side triggers overlap the inner half of each wall, from z 3.5 to 4.5, and get
			// no tag.
			Box("EdgeR", true, new Vector3(0f, 2.5f, 4f), new Vector3(19f, 3f, 1f), futbolito.transform);
			Box("EdgeL", true, new Vector3(0f, 2.5f, -4f), new Vector3(19f, 3f, 1f), futbolito.transform);

			FutbolitoGameMaster master = Kit.Add<FutbolitoGameMaster>(Kit.Go("GameMaster"));
			master.celebrationSnd = Kit.Clips("snd_celebration01", "snd_celebration02");
			camera.gameMaster = master;
			camera.table = futbolito.transform;
			camera.futbolito = futbolito.transform;
			FutbolitoGUIManager gui = Kit.Add<FutbolitoGUIManager>(Kit.Go("GUIManager"));
			gui.goalTime = 2f;
			gui.languageImages = Kit.Texs("Gol_ES_Up", "Gol_ES_Down", "Gol_PT_Up", "Gol_PT_Down");

			// the goals: the one at -x is team 1's (it attacks towards -x), the one at +x team 2's
			foreach (float x in new float[] { -9.5f, 9.5f })
			{
				// At x = ±9.5 with depth 1, a goal spans 9..10 in |x|, behind the end pieces'
				// inner faces at |x| = 8.5.
				FutbolitoGoal goal = Kit.Add<FutbolitoGoal>(Box("Goal", true, new Vector3(x, 2.5f, 0f), new Vector3(1f, 3f, 3f), futbolito.transform));
				// true only for the goal at -x.
				goal.localTeam = x < 0;
				goal.goalSound = Kit.Clips("snd_goal01", "snd_goal02");
				goal.golFeedbackSnd = Kit.Clip("snd_goal_feedback");
			}

			// the ball, dropped from the table's side
			GameObject ball = Kit.Prefab("Ball", typeof(SphereCollider), typeof(Rigidbody), typeof(FutbolitoBall));
			// "Target" sets the ball apart from the puppets' "Collider" tag and the walls' "Edge"
			// tag.
			ball.tag = "Target";
			((SphereCollider)ball.collider).radius = 0.25f;
			ball.rigidbody.drag = 0.3f;
			// With radius 0.25, the ball's bottom starts at 2.35 and falls 0.35 onto the table's
			// top at 2. It starts near the +z side.
			ball.transform.position = new Vector3(0f, 2.6f, 3f);
			FutbolitoBall ballScript = (FutbolitoBall)ball.GetComponent(typeof(FutbolitoBall));
			// y 2.25 is the table's top plus the ball's radius: the ball's centre height while it
			// rolls.
			ballScript.tableCenter = new Vector3(0f, 2.25f, 0f);
			ballScript.hardKickSounds = Kit.Clips("snd_hard_kick");
			ballScript.softKickSounds = Kit.Clips("snd_soft_kick");
			ballScript.wallSounds = Kit.Clips("snd_wall");

			FutbolitoGameState state = Kit.Add<FutbolitoGameState>(Kit.Go("GameState"));
			state.hudManager = hud;
			state.timerManager = (TimerManager)GameObject.Find("TimerManager").GetComponent(typeof(TimerManager));
			state.gameMusic = new AudioClip[] { Kit.Clip("mus_futbolito", 30f) };
			state.sndCrowd = Kit.Clip("snd_crowd", 2f);
			state.ballPrefab = ballScript;
			state.requiredScore = 3;
			state.playersScores = new int[4];
			state.fadeIn = fadeIn;
			state.indicatorMaterials = new Material[4];
			// One material per player, four in all.
			for (int i = 0; i < 4; i++) state.indicatorMaterials[i] = new Material((Shader)null);

			// the rods: 0-3 team 1's (goalkeeper, defence, midfield, attack, towards -x), 4-7 team 2's
			float[] rodsX = { 7f, 5f, 1f, -3f, -7f, -5f, -1f, 3f };
			state.players = new GameObject[8];
			for (int r = 0; r < 8; r++)
			{
				GameObject rod = Kit.Go("Rod" + r, typeof(FutbolitoPlayer), typeof(FutbolitoHumanPlayer), typeof(FutbolitoCPUPlayer));
				FutbolitoPlayer player = (FutbolitoPlayer)rod.GetComponent(typeof(FutbolitoPlayer));
				// true for rods 0-3.
				player.side = r < 4;
				player.myIndicator = Kit.Go("Indicator", rod.transform, typeof(MeshRenderer)).transform;
				player.players = new Transform[3];
				for (int p = 0; p < 3; p++)
				{
					GameObject puppet = Kit.Go("Puppet" + p, rod.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(FutbolitoBorderCollision));
					puppet.tag = "Collider";
					puppet.rigidbody.isKinematic = true;
					((BoxCollider)puppet.collider).size = new Vector3(0.3f, 0.8f, 0.4f);
					// Rod at y 3.2 with puppet offset -0.8 puts each box's centre at 2.4. Its 0.8
					// height spans 2.0 to 2.8, so its bottom rests on the table's top. The three
					// puppets stand at z -2.4, 0 and 2.4.
					puppet.transform.localPosition = new Vector3(0f, -0.8f, 2.4f * (p - 1));
					player.players[p] = puppet.transform;
				}
				((Behaviour)rod.GetComponent(typeof(FutbolitoHumanPlayer))).enabled = false;
				((Behaviour)rod.GetComponent(typeof(FutbolitoCPUPlayer))).enabled = false;
				// Position is set after the puppets are parented, so they move with the rod.
				rod.transform.position = new Vector3(rodsX[r], 3.2f, 0f);
				state.players[r] = rod;
			}
			// A second pass is needed because a rod's partner may not exist yet: rod 0's partner
			// is rod 1. r ^ 1 pairs 0-1, 2-3, 4-5 and 6-7, so each pair stays within one team.
			for (int r = 0; r < 8; r++)
				((FutbolitoCPUPlayer)state.players[r].GetComponent(typeof(FutbolitoCPUPlayer))).partnerScript = (FutbolitoPlayer)state.players[r ^ 1].GetComponent(typeof(FutbolitoPlayer));
		}

		/// <summary>
		/// The position is set after parenting, so it is a world position.
		/// </summary>
		static GameObject Box(string name, bool trigger, Vector3 position, Vector3 size, Transform parent)
		{
			GameObject go = Kit.Go(name, parent, typeof(BoxCollider));
			((BoxCollider)go.collider).size = size;
			go.collider.isTrigger = trigger;
			go.transform.position = position;
			return go;
		}
	}
}
