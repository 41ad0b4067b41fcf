// The free-play menu: an entry tagged "GUI" for each minigame (numbered as OptionsData.gamesUnblock counts them), eight
// slots a page, the page, back and play buttons.
using UnityEngine;

namespace Scenes
{
	public static class MainMenu
	{
		// gamesUnblock's order, as TournamentGameManager.SelectIndex gives it
		public static readonly string[] Games = { "Animalario", "Aros", "Barrilancha", "Gallinas", "Dianas", "LaTraes", "Pinata",
			"Porquiza", "Sumo", "Vacas", "Avion", "Pozole", "Dardos", "GuerraGlobos", "Inflado", "FrioCerebral", "Globos", "Pinata2",
			"Sillas", "Wakamole", "Ralnevex", "CanonRuso", "Tendedero", "Futbolito", "Panes", "EncuentraLaBolita", "Fruits",
			"Lince", "SaltaLaCuerda", "CazaTesoros" };

		public static void Build()
		{
			Kit.MainCamera();
			// Thirty entries, each numbered by its index in Games. Lince, for example, is entry
			// 27, loads LinceLoading and uses the textures Lince_Screen and Lince_Logo. Moving a
			// name within Games renumbers it.
			for (int i = 0; i < Games.Length; i++)
			{
				GameObject entry = Kit.Go(Games[i] + "Entry");
				entry.tag = "GUI";
				MenuEntry e = Kit.Add<MenuEntry>(entry);
				e.gameName = Games[i] + "Loading";
				e.gameNumber = i;
				e.gameScreen = Kit.Tex(Games[i] + "_Screen");
				e.gameLogo = Kit.Tex(Games[i] + "_Logo");
			}
			Transform gui = Kit.Go("MenuGUI").transform;
			// Array order gives index 0 next page, 1 previous page, 2 back and 3 play.
			CommonButtonBehavior[] buttons = { Button("NextPageButton", 0.9f, 0.5f, gui), Button("PreviousPageButton", 0.1f, 0.5f, gui),
				Button("BackButton", 0.15f, 0.08f, gui), Button("PlayButton", 0.85f, 0.08f, gui) };
			CommonButtonBehavior[] options = new CommonButtonBehavior[8];
			for (int i = 0; i < options.Length; i++)
			{
				// a slot: its frame (the button), the game's screenshot and the lock of a game still locked
				float x = 0.2f + 0.2f * (i % 4), y = i < 4 ? 0.62f : 0.32f;
				// x runs 0.2, 0.4, 0.6, 0.8 by i % 4, and y is 0.62 for the first four slots and
				// 0.32 for the rest: two rows of four. Option5 therefore sits at 0.4, 0.32.
				options[i] = Button("Option" + i, x, y, gui);
				// The screenshot and the lock go under the same parent as the slot's button.
				Transform slot = options[i].transform.parent;
				// Each rect's offset is minus half its size: 96 by 72 here, 48 by 48 for the lock.
				Kit.GuiTex("Option" + i + "Screen", null, x, y, new Rect(-48, -36, 96, 72), slot);
				Kit.GuiTex("Option" + i + "Lock", "Lock", x, y, new Rect(-24, -24, 48, 48), slot);
			}

			GameObject go = Kit.Go("GUIManager");
			GUIManager m = Kit.Add<GUIManager>(go);
			// Both managers sit on one object.
			GameSelectionManager selection = Kit.Add<GameSelectionManager>(go);
			m.buttons = buttons;
			m.options = options;
			m.optionFrames = Kit.Texs("Frame_Selected", "Frame_Normal");
			// Chained assignment: GUIManager and GameSelectionManager hold the very same object,
			// as they do for the logo on the next line.
			m.selectionImage = selection.selectionImage = Kit.GuiTex("SelectionImage", null, 0.5f, 0.85f, new Rect(-80, -40, 160, 80));
			m.selectionLogo = selection.selectionLogo = Kit.GuiTex("SelectionLogo", null, 0.8f, 0.85f, new Rect(-60, -20, 120, 40));
			selection.defaultImage = Kit.Tex("DefaultImage");
			selection.defaultLogo = Kit.Tex("DefaultLogo");
			m.title = Kit.GuiTex("MenuTitle", null, 0.2f, 0.9f, new Rect(-80, -20, 160, 40));
			m.fadeIn = Kit.Go("FadeIn");
			m.fadeIn.active = false;
			m.followMenuEntryNumeration = true;
			m.tournamentUnlock = true;
			m.music = Kit.Clip("music_menu", 60f);
			m.t_Cursor = Kit.Tex("Cursor");
			// All five language arrays keep the order ES, EN, PT, so a language sits at the same
			// index in each.
			m.titleTextures = Kit.Texs("MenuTitle_ES", "MenuTitle_EN", "MenuTitle_PT");
			m.backOnTextures = Kit.Texs("Back_On_ES", "Back_On_EN", "Back_On_PT");
			m.backOffTextures = Kit.Texs("Back_Off_ES", "Back_Off_EN", "Back_Off_PT");
			m.playOnTextures = Kit.Texs("Play_On_ES", "Play_On_EN", "Play_On_PT");
			m.playOffTextures = Kit.Texs("Play_Off_ES", "Play_Off_EN", "Play_Off_PT");
		}

		public static CommonButtonBehavior Button(string name, float x, float y, Transform parent)
		{
			// Every menu button gets the same 112 by 80 rect and passes its name as both of
			// Kit.Button's first two arguments.
			return Kit.Button(name, name, x, y, new Rect(-56, -40, 112, 80), parent);
		}
	}
}
