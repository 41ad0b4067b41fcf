// Barrilancha: four barrels roll down a river (a trigger with BarrilanchaDeadBox) along a path to the goal trigger;
// the camera rig follows "PathCam/Point1..46" and looks at targets[4].
using UnityEngine;

namespace Scenes
{
	public static class Barrilancha
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();

			BarrilanchaSound sound = Kit.Add<BarrilanchaSound>(Kit.Go("BarrilanchaSound"));
			sound.introMainMusic = Kit.Clip("Barrilancha_Intro", 2f);
			sound.loopMainMusic = Kit.Clip("Barrilancha_Loop", 20f);
			sound.barrel = Kit.Clip("Barrilancha_Barrel", 3f);
			sound.barrelCrash = Kit.Clips("Barrilancha_Crash01", "Barrilancha_Crash02");
			Kit.Go("BarrilanchaLoadSoundBundles", typeof(BarrilanchaLoadSoundBundles));

			// the river path, along z with small bends; the goal at z 140, the path ends past it
			Transform[] path = new Transform[6];
			// Six points 30 apart along z with these x offsets: point 3 sits at (2, 0.8, 60), and
			// the last at z 150 lies past the goal at z 140.
			float[] bends = { 0, 0, 2, -2, 0, 0 };
			for (int i = 0; i < path.Length; i++)
			{
				path[i] = Kit.Go("RiverPoint" + (i + 1)).transform;
				path[i].position = new Vector3(bends[i], 0.8f, i * 30f);
			}
			GameObject river = Kit.Go("River", typeof(BoxCollider), typeof(BarrilanchaDeadBox));
			// A box 170 long centred at z 75 covers z -10 to 160, so the start line at z 0 and
			// every path point are inside the river trigger; its width of 16 spans x -8 to 8.
			river.transform.position = new Vector3(0, 0, 75);
			BoxCollider riverBox = (BoxCollider)river.collider;
			riverBox.size = new Vector3(16, 6, 170);
			riverBox.isTrigger = true;

			GameObject gameStateObject = Kit.Go("GameState", typeof(BarrilanchaGameState), typeof(BarrilanchaPlace));
			BarrilanchaGameState gameState = (BarrilanchaGameState)gameStateObject.GetComponent(typeof(BarrilanchaGameState));
			gameState.hudManager = hud;
			gameState.river = river.transform;
			GameObject goal = Kit.Go("Goal", typeof(BoxCollider), typeof(BarrilanchaGoal));
			// The goal is a trigger 16 wide and 1 deep across the river at z 140.
			goal.transform.position = new Vector3(0, 0.8f, 140);
			((BoxCollider)goal.collider).size = new Vector3(16, 4, 1);
			goal.collider.isTrigger = true;
			((BarrilanchaGoal)goal.GetComponent(typeof(BarrilanchaGoal))).objGameState = gameState;

			Transform[] targets = new Transform[5];
			for (int i = 0; i < 4; i++)
			{
				GameObject barrel = Kit.Go("Barrel" + (i + 1), typeof(CharacterController), typeof(BarrilanchaMoveController), typeof(BarrilanchaPlayer));
				barrel.tag = "Player";
				// Barrels start 3 apart at x -4.5, -1.5, 1.5 and 4.5, on the river's start line.
				barrel.transform.position = new Vector3(-4.5f + 3 * i, 0.8f, 0);
				CharacterController controller = (CharacterController)barrel.GetComponent(typeof(CharacterController));
				controller.radius = 0.8f;
				controller.height = 1.6f;
				GameObject model = Kit.Go("BarrelModel", barrel.transform);
				model.transform.localPosition = Vector3.zero;
				Kit.Anim(model, "Roll", 1f);
				// the crash sound's trigger, named as its barrel
				GameObject detect = Kit.Go(barrel.name, barrel.transform, typeof(SphereCollider), typeof(BarrilanchaDetect));
				detect.transform.localPosition = Vector3.zero;
				((SphereCollider)detect.collider).radius = 1f;
				detect.collider.isTrigger = true;
				((BarrilanchaMoveController)barrel.GetComponent(typeof(BarrilanchaMoveController))).pathPoints = path;
				((BarrilanchaPlayer)barrel.GetComponent(typeof(BarrilanchaPlayer))).thisPlayer = i;
				gameState.players[i] = barrel;
				targets[i] = barrel.transform;
			}
			// The fifth target repeats the first barrel, so no entry of targets is left null.
			targets[4] = targets[0];

			GameObject pathCam = Kit.Go("PathCam");
			for (int i = 1; i <= 46; i++)
				Kit.Go("Point" + i, pathCam.transform).transform.position = new Vector3(0, 12, -20 + i * 3.5f);
			GameObject rig = Kit.Go("CameraRig", typeof(CharacterController), typeof(BarrilanchaCameraMove));
			rig.transform.position = new Vector3(0, 12, -20);
			Transform cam = GameObject.Find("Main Camera").transform;
			// The camera is parented to the rig with no offset, so it moves wherever the rig
			// moves.
			cam.parent = rig.transform;
			cam.localPosition = Vector3.zero;
			((BarrilanchaLookAtBarrel)Kit.Add<BarrilanchaLookAtBarrel>(cam.gameObject)).targets = targets;
		}
	}
}
