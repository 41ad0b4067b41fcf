// "Avion": four paper planes fly over a rotating world cylinder whose blocks carry fences with two escape gaps; a plane
// that touches a fence crashes. The last plane flying wins; the others rank by how long they flew.
using UnityEngine;

namespace Scenes
{
	public static class Avion
	{
		// each block's escape slots (low, high): slot s is the height 22.5 + 0.5 s, the planes' range is 22.5..24.5
		static readonly int[][] Slots = { new[] { 0, 3 }, new[] { 1, 4 }, new[] { 0, 2 }, new[] { 2, 4 }, new[] { 1, 3 }, new[] { 0, 4 }, new[] { 1, 2 }, new[] { 3, 4 } };

		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 60f, 10f);
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Camera.main.transform.position = new Vector3(0, 26, 8);

			AvionAudioContainer audio = Kit.Add<AvionAudioContainer>(Kit.Go("AvionAudioContainer"));
			audio.musicPaperPlaneInit = Kit.Clip("mus_paperplane_init", 4f);
			audio.musicPaperPlaneLoop = Kit.Clip("mus_paperplane_loop", 30f);
			audio.avionWhoosh = Kit.Clips("snd_avion_whoosh01", "snd_avion_whoosh02");
			audio.avionCollision = Kit.Clip("snd_avion_collision", 0.5f);
			audio.avionCrow = Kit.Clip("snd_avion_crow", 1f);
			audio.greatFalling = Kit.Clip("snd_avion_falling", 1.5f);

			AvionGameState state = Kit.Add<AvionGameState>(Kit.Go("AvionGameState"));
			state.gameHUD = common;
			state.hudManager = hud;
			state.positionResetBlocks = new Vector3(0, -100, 0);

			// the world: a cylinder turning about the x axis, its twelve sides 30° apart, numbered against the turn
			GameObject attach = Kit.Go("AttachPointCilindroMundial02", Kit.Go("World").transform);
			attach.transform.localRotation = Quaternion.Euler(0, 0, -90);
			GameObject cylinder = Kit.Go("CilindroMundial03", attach.transform);
			cylinder.transform.localRotation = Quaternion.identity;
			for (int k = 1; k <= 12; k++)
				Kit.Go(k.ToString("00"), cylinder.transform).transform.localRotation = Quaternion.Euler(0, 6 - 30 * (k - 1), 0);
			BlockConstructor constructor = Kit.Add<BlockConstructor>(cylinder);
			RotateWorld rotator = Kit.Add<RotateWorld>(cylinder);
			rotator.speed = 15;
			rotator.changeBlockRotation = 30;
			rotator.blockConstructor = constructor;
			state.worldRotator = rotator;
			constructor.worldRotator = rotator;
			constructor.countBlocks = Slots.Length;
			constructor.initialBlocks = 4;
			constructor.initialSide = 3;
			constructor.numberOfSides = 12;
			constructor.startBlock = new ResetBlock[4];
			for (int b = 0; b < 4; b++) constructor.startBlock[b] = Block("StartBlock" + b, null, state, constructor);
			constructor.block = new ResetBlock[Slots.Length];
			for (int b = 0; b < Slots.Length; b++) constructor.block[b] = Block("Block" + b, Slots[b], state, constructor);

			state.gamePlayers = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Plane" + (i + 1), typeof(Rigidbody), typeof(BoxCollider));
				p.transform.position = new Vector3(-3f + 2f * i, 23.5f, 0);
				p.transform.rotation = Quaternion.Euler(90, 0, 0);
				p.rigidbody.isKinematic = true;
				((BoxCollider)p.collider).size = new Vector3(0.6f, 0.6f, 0.1f);
				p.collider.isTrigger = true;
				GameObject model = Kit.Go("PaperPlane", p.transform);
				Kit.Anim(model, "Fly", 1f, "Crash", 1f);
				Kit.Go("PaperPlaneMesh", model.transform, typeof(SkinnedMeshRenderer));
				GameObject sensor = Kit.Go("ProximitySensor", p.transform, typeof(BoxCollider));
				((BoxCollider)sensor.collider).size = new Vector3(1f, 1.2f, 2f);
				sensor.collider.isTrigger = true;
				Kit.Add<AvionProximitySensor>(sensor);
				AvionPlayer plane = Kit.Add<AvionPlayer>(p);
				plane.playerNumber = i;
				plane.gameState = state;
				plane.gameHUD = common;
				plane.planeObject = model.transform;
				state.gamePlayers[i] = p;
			}
		}

		// A block of the world; with slots, a fence from 21.5 to 25.5 over the planes' width, open 0.3 around those two slots.
		static ResetBlock Block(string name, int[] slots, AvionGameState state, BlockConstructor constructor)
		{
			GameObject block = Kit.Go(name);
			block.transform.position = state.positionResetBlocks;
			if (slots != null)
			{
				float bottom = 21.5f;
				foreach (float gap in new float[] { 22.5f + 0.5f * slots[0], 22.5f + 0.5f * slots[1], 25.8f })
				{
					if (gap - 0.3f > bottom)
					{
						GameObject piece = Kit.Go("Fence", block.transform, typeof(BoxCollider));
						piece.transform.localPosition = new Vector3(0, 0, (bottom + gap - 0.3f) / 2);
						((BoxCollider)piece.collider).size = new Vector3(0.4f, 8f, gap - 0.3f - bottom);
					}
					bottom = gap + 0.3f;
				}
				Kit.Add<AvionObstacles>(block).obstaclesUbication = slots;
			}
			ResetBlock reset = Kit.Add<ResetBlock>(block);
			reset.blockConstructor = constructor;
			reset.NPCContainers = new Transform[0];
			reset.gameStateManager = state;
			return reset;
		}
	}
}
