// Fruits: four baskets on a line along x (the players walk between -1.5 and 6.2), a spawn point above each one,
// eight fruits waiting in a stack off to the side, and the floor ("Bound") under everything.
using UnityEngine;

namespace Scenes
{
	public static class Fruits
	{
		public static void Build()
		{
			// Uses the top HUD layout and a countdown clock of 60 s with 10 s of danger.
			Frame.Build(CommonHUDType.Up, CommonClockType.ClockDown, 60f, 10f);
			GameObject cam = GameObject.Find("Main Camera");
			// The camera's x of 2.35 is the middle of the players' -1.5..6.2 walking range and
			// matches the floor's centre.
			cam.transform.position = new Vector3(2.35f, 4, -12);
			// FruitsGUIManager makes its own CommonHUD from this one
			CommonHUD hudPrefab = Host.Prefab((CommonHUD)GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)));

			GameObject floor = Kit.Go("Floor", typeof(BoxCollider));
			// The floor is 60 wide at y -1, so its top face is at y -0.5.
			floor.tag = "Bound";
			floor.transform.position = new Vector3(2.35f, -1, 0);
			((BoxCollider)floor.collider).size = new Vector3(60, 1, 10);

			FruitsManager manager = Kit.Add<FruitsManager>(Kit.Go("FruitsManager"));
			manager.point = new Transform[4];
			manager.stack = new FruitsFruit[8];
			string[] characters = { "Chavo", "Quico", "Nono", "Popis" };
			Transform[] meshes = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				meshes[i] = Kit.Prefab(characters[i] + "Basket", typeof(MeshRenderer)).transform;
				GameObject p = Kit.Go("Player" + (i + 1), typeof(BoxCollider), typeof(FruitsPlayer));
				// Players stand at x -0.5, 1.5, 3.5 and 5.5.
				p.transform.position = new Vector3(-0.5f + 2 * i, 0, 0);
				((BoxCollider)p.collider).size = new Vector3(1.2f, 0.6f, 1.2f);
				p.collider.isTrigger = true;
				FruitsPlayer player = (FruitsPlayer)p.GetComponent(typeof(FruitsPlayer));
				player.playerNumber = i + 1;
				player.speed = 1;
				player.playerPointPosition = Kit.Go("PointPosition", p.transform).transform;
				player.playerPointPosition.localPosition = Vector3.zero;
				Animation walk = Kit.Anim(Kit.Go("Model", p.transform), "Idle", 1f, "WalkingLeft", 1f, "WalkingRight", 1f);
				walk.playAutomatically = true;
				manager.point[i] = Kit.Go("FruitPoint" + (i + 1)).transform;
				// Each spawn point sits 8 above its player's starting x.
				manager.point[i].position = new Vector3(p.transform.position.x, 8, 0);
			}
			manager.chavo = meshes[0];
			manager.quico = meshes[1];
			manager.nono = meshes[2];
			manager.popis = meshes[3];
			for (int i = 0; i < 8; i++)
			{
				// Index 7 is the golden one, named "GoldenFruit8"; the others are "Fruit1" to
				// "Fruit7".
				GameObject f = Kit.Go((i == 7 ? "GoldenFruit" : "Fruit") + (i + 1), typeof(Rigidbody), typeof(SphereCollider), typeof(FruitsFruit));
				// The fruits wait at y 8, from x 12 to 22.5, to the right of the play area, with
				// gravity off.
				f.transform.position = new Vector3(12 + 1.5f * i, 8, 0);
				f.transform.localScale = Vector3.one * 0.6f;
				f.rigidbody.useGravity = false;
				FruitsFruit fruit = (FruitsFruit)f.GetComponent(typeof(FruitsFruit));
				// Colours cycle 1, 2, 3, 4, 1, 2, 3, 4, so the golden fruit gets colour 4.
				fruit.colorOfFruit = i % 4 + 1;
				fruit.special = i == 7;
				manager.stack[i] = fruit;
			}

			GameObject gui = Kit.Go("FruitsGUIManager", typeof(AudioSource), typeof(FruitsGUIManager));
			FruitsGUIManager guiManager = (FruitsGUIManager)gui.GetComponent(typeof(FruitsGUIManager));
			guiManager.commonHUDPrefab = hudPrefab;
			// This repeats the 60 s limit and 10 s of danger passed to Frame.Build.
			guiManager.limitTime = 60f;
			guiManager.dangerTime = 10f;
			guiManager.dangerTimeAudio = Kit.Clip("voice_fruits_danger");

			FruitsAudioContainer audio = Kit.Add<FruitsAudioContainer>(Kit.Go("FruitsAudioContainer"));
			// The clips are intro, then loop.
			audio.musicPaperPlaneInit = Kit.Clip("Fruits_Intro", 2f);
			audio.musicPaperPlaneLoop = Kit.Clip("Fruits_Loop", 20f);
			audio.fruitOnBasketSounds = Kit.Clips("snd_fruits_basket01");
			audio.fruitFallingSounds = Kit.Clips("snd_fruits_falling01");
			audio.fruitInFloorSounds = Kit.Clips("snd_fruits_floor01");
			audio.goldenReward = Kit.Clip("snd_fruits_golden_reward");
			audio.goldenSurprise = Kit.Clips("voice_fruits_golden01");
		}
	}
}
