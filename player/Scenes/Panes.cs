// "Panes": the master bread at the top (y 4), the bread of the player in seat 1 across the middle of the screen (y 0),
// the other three breads in a row at y 2 and the four ingredient tables at the bottom (y -4); four slots a bread.
using UnityEngine;

namespace Scenes
{
	public static class Panes
	{
		public static void Build()
		{
			HudManager hud = Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 60f, 10f);
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			// The camera sits at z -6, while the zoom target below starts at z -10, four units
			// further back.
			Camera cam = GameObject.Find("Main Camera").camera;
			cam.transform.position = new Vector3(0, 0, -6);
			// PanesCameraManager goes on the camera object itself; its target is a separate empty
			// transform.
			PanesCameraManager zoom = Kit.Add<PanesCameraManager>(cam.gameObject);
			zoom.targetObj = Kit.Go("CameraTarget").transform;
			zoom.targetObj.position = new Vector3(0, 0, -10);

			PanesGameState state = Kit.Add<PanesGameState>(Kit.Go("GameState"));
			state.gameHUDManager = hud;
			state.commonHUD = common;
			state.gameTimer = (TimerManager)Object.FindObjectOfType(typeof(TimerManager));
			state.gameMusic = Kit.Clip("mus_panes_loop", 30f);
			state.sndReward = Kit.Clip("snd_reward");
			state.sndBreadComplete = Kit.Clips("snd_bread_complete01", "snd_bread_complete02");

			// Index i is both the ingredient's ID and its table's ingredientID: Jamon 0, Queso 1,
			// Jitomate 2, Lechuga 3.
			string[] kinds = { "Jamon", "Queso", "Jitomate", "Lechuga" };
			state.ingredientsPrefabs = new GameObject[4];
			PanesTable[] tables = new PanesTable[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject ingredient = Kit.Prefab(kinds[i], typeof(BoxCollider), typeof(MeshRenderer));
				((BoxCollider)ingredient.collider).size = new Vector3(0.8f, 0.8f, 0.8f);
				ingredient.tag = "Target";
				Kit.Add<PanesIngredient>(ingredient).ID = i;
				state.ingredientsPrefabs[i] = ingredient;

				GameObject table = Kit.Go("Table" + kinds[i], typeof(BoxCollider));
				// Tables stand at x -4.5, -1.5, 1.5 and 4.5 on y -4, 3 apart. Being 2.5 wide, they
				// leave 0.5 gaps at unit scale.
				table.transform.position = new Vector3(-4.5f + 3f * i, -4, 0);
				((BoxCollider)table.collider).size = new Vector3(2.5f, 1.5f, 1);
				table.tag = "Table";
				tables[i] = Kit.Add<PanesTable>(table);
				tables[i].ingredientPrefab = ingredient;
				tables[i].ingredientID = i;
			}

			// The master bread gets playerNumber 5, the wide 1.5 spacing and Untagged slots, so
			// none of its slots carries the Goal tag.
			state.masterBread = Bread("MasterBread", new Vector3(0, 4, 0), 1.5f, 5, "Untagged");
			state.masterBread.sndBreadReset = Kit.Clip("snd_bread_reset");

			GameObject[] checks = { Kit.Prefab("CheckParticles", typeof(ParticleEmitter)), Kit.Prefab("WinnerParticles", typeof(ParticleEmitter)) };
			Vector3[] breadAt = { new Vector3(0, 0, 0), new Vector3(-5, 2, 0), new Vector3(0, 2, 0), new Vector3(5, 2, 0) };
			GameObject[] breads = new GameObject[4];
			Transform[] stations = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				// Bread1, in the middle, gets the 1.5 spacing and the others 1.1. Every player
				// bread tags its slots Goal and takes playerNumber i, from 0 to 3.
				breads[i] = Bread("Bread" + (i + 1), breadAt[i], i == 0 ? 1.5f : 1.1f, i, "Goal").gameObject;
				stations[i] = Kit.Go("BreadStation" + (i + 1)).transform;
				// Each station sits one unit below its bread.
				stations[i].position = breadAt[i] + new Vector3(0, -1, 0);
			}
			state.players = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject p = Kit.Go("Player" + (i + 1));
				// Players stand at the tables' x values, 1.5 above them at y -2.5 and one unit
				// toward negative z.
				p.transform.position = new Vector3(-4.5f + 3f * i, -2.5f, -1);
				PanesPlayer player = Kit.Add<PanesPlayer>(p);
				// 0-based, matching the playerNumber of breads[i].
				player.playerNumber = i;
				player.myBread = (PanesBread)breads[i].GetComponent(typeof(PanesBread));
				GameObject sign = Kit.Go("GameMaster" + (i + 1), typeof(MeshRenderer), typeof(PanesLookAtCamera));
				sign.transform.position = breadAt[i] + new Vector3(0, 1, -1);
				player.myGameMaster = Kit.Add<PanesGameMaster>(sign);
				player.myGameMaster.gameMasterMaterials = new Material[] { new Material((Shader)null), new Material((Shader)null) };
				// checks, tables, breads and stations are the same array objects for all four
				// players, so changing one entry changes it for everyone.
				player.checkParticles = checks;
				player.ingredientTables = tables;
				player.gameState = state;
				player.sndDrag = Kit.Clip("snd_panes_drag");
				player.sndDrop = Kit.Clip("snd_panes_drop");
				player.breads = breads;
				player.breadStation = stations;
				player.horizontal = true;
				player.item = Kit.Go("Item" + (i + 1), typeof(MeshRenderer));
				state.players[i] = p;
			}
		}

		// a bread: four slot colliders in a row under it
		static PanesBread Bread(string name, Vector3 at, float spacing, int playerNumber, string slotTag)
		{
			GameObject b = Kit.Go(name);
			b.transform.position = at;
			PanesBread bread = Kit.Add<PanesBread>(b);
			bread.playerNumber = playerNumber;
			bread.ingredients = new GameObject[4];
			bread.colliders = new Collider[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = Kit.Go("Slot" + i, b.transform, typeof(BoxCollider));
				// x = at.x + spacing (i - 1.5). A spacing of 1.5 gives offsets -2.25, -0.75, 0.75
				// and 2.25; a spacing of 1.1 gives -1.65 to 1.65, leaving 0.1 between the 1-wide
				// slots.
				slot.transform.position = at + new Vector3(spacing * (i - 1.5f), 0, 0);
				((BoxCollider)slot.collider).size = new Vector3(1, 1, 0.2f);
				// Triggers, so the slots report overlaps without blocking anything physically.
				slot.collider.isTrigger = true;
				slot.tag = slotTag;
				bread.colliders[i] = slot.collider;
			}
			return bread;
		}
	}
}
