// "GenericINS": the instructions of the chosen game (its sheets of notes, remote and nunchuk, the way to hold the remote)
// and GameLoading with the instructions' data of every game.
using UnityEngine;

namespace Scenes
{
	public static class GenericINS
	{
		// how a game is held on its remote sheet: 1 horizontal, 2 vertical, 3 as a dart (HandsHandler's groups)
		static int Hold(string game)
		{
			if (game == "Dardos" || game == "Avion") return 3;
			return System.Array.IndexOf(new[] { "Animalario", "Barrilancha", "Gallinas", "LaTraes", "Pinata", "Porquiza", "Sumo",
				"GuerraGlobos", "Sillas", "Wakamole", "Fruits", "CazaTesoros" }, game) >= 0 ? 1 : 2;
		}
		static readonly string[] s_Nunchuk = { "LaTraes", "GuerraGlobos", "Gallinas", "Globos", "Futbolito", "CazaTesoros", "Porquiza", "Sillas" };

		public static void Build()
		{
			Camera cam = Kit.MainCamera();
			GameObject fade = Kit.Go("FadeIntro", typeof(MeshRenderer));
			fade.renderer.material = new Material((Shader)null);
			Fade fadeIntro = Kit.Add<Fade>(fade);
			fadeIntro.enabled = false;

			GameLoading loading = Kit.Add<GameLoading>(Kit.Go("GameLoading"));
			string[] games = new string[MainMenu.Games.Length + 1];
			MainMenu.Games.CopyTo(games, 0);
			games[MainMenu.Games.Length] = "JalaLaCuerda";
			loading.games = games;
			loading.gamesData = new short[games.Length * 15];
			for (int g = 0; g < games.Length; g++)
			{
				// bundle id offset, one note page, two remote pages, a nunchuk page for the games that take one
				short[] d = { (short)(45 + 3 * g), 1, 2, (short)(System.Array.IndexOf(s_Nunchuk, games[g]) >= 0 ? 1 : 0), 0, 0, (short)Hold(games[g]), (short)Hold(games[g]), 4, -1, -1, -1, -1, -1, -1 };
				d.CopyTo(loading.gamesData, g * 15);
			}
			// the cup's final shows the leader's packages while it loads
			if (((GameStateMaster)Object.FindObjectOfType(typeof(GameStateMaster))).levelToBeLoaded == "JalaLaCuerda")
			{
				JalaLaCuerdaLoadingScreen j = Kit.Add<JalaLaCuerdaLoadingScreen>(loading.gameObject);
				j.angryMusic = Kit.Clip("angryMusic", 2f);
				j.ChavoPack = Kit.Tex("ChavoPack"); j.QuicoPack = Kit.Tex("QuicoPack"); j.NonoPack = Kit.Tex("NonoPack"); j.PopisPack = Kit.Tex("PopisPack");
				j.ChavoPack2 = Kit.Tex("ChavoPack2"); j.QuicoPack2 = Kit.Tex("QuicoPack2"); j.NonoPack2 = Kit.Tex("NonoPack2"); j.PopisPack2 = Kit.Tex("PopisPack2");
			}

			Transform gui = Kit.Go("InstructionsGUI").transform;
			// the buttons start before the InstructionHandler, which disables the Back button
			CommonButtonBehavior[] buttons = { MainMenu.Button("NextButton", 0.85f, 0.08f, gui), MainMenu.Button("BackButton", 0.15f, 0.08f, gui),
				MainMenu.Button("MinusButton", 0.1f, 0.45f, gui), MainMenu.Button("PlusButton", 0.9f, 0.45f, gui) };
			InstructionHandler h = Kit.Add<InstructionHandler>(Kit.Go("InstructionHandler"));
			h.HUDComponents = Kit.Texs("Sheet_Notes", "Sheet_Wiimote", "Sheet_Nunchuck");
			h.HUDComponentsShadow = Kit.Texs("Sheet_Notes_Shadow", "Sheet_Wiimote_Shadow", "Sheet_Nunchuck_Shadow");
			h.BGSheets = new GUITexture[4];
			// the sheet tabs under the page, where InstructionHandler takes their clicks (4:3)
			for (int i = 0; i < 3; i++) h.BGSheets[i] = Kit.GuiTex("SheetTab" + i, null, 0.46f + 0.1675f * i, 0.285f, new Rect(-48, -36, 96, 72), gui);
			h.BGSheets[3] = Kit.GuiTex("InstructionPage", null, 0.5f, 0.6f, new Rect(-200, -100, 400, 200), gui);
			h.instructionsMusic = Kit.Clip("music_instructions", 60f);
			h.animations = new AnimationClip[] { new AnimationClip("Idle", 2f), new AnimationClip("Horizontal", 2f), new AnimationClip("Vertical", 2f),
				new AnimationClip("Dart", 2f), new AnimationClip("Nunchuck", 2f) };
			h.fadeIntro = fadeIntro;
			h.fadeIn = Kit.Go("FadeIn");
			h.fadeIn.active = false;
			h.nextButton = buttons[0];
			h.backButton = buttons[1];
			h.minusButton = buttons[2];
			h.plusButton = buttons[3];
			h.titleGUITexture = Kit.GuiTex("GameTitle", null, 0.3f, 0.9f, new Rect(-100, -20, 200, 40), gui);
			h.titleWoodTexture = Kit.GuiTex("TitleWood", "TitleWood", 0.3f, 0.9f, new Rect(-110, -25, 220, 50), gui);
			h.t_Cursor = Kit.Tex("Cursor");
			h.chavo = Kit.Anim(Kit.Go("Chavo"));
			h.chavoChuck = Kit.Anim(Kit.Go("ChavoNunchuck"));
			foreach (AnimationClip c in h.animations) { h.chavo.AddClip(c, c.name); h.chavoChuck.AddClip(c, c.name); }

			HandsHandler hands = Kit.Add<HandsHandler>(Kit.Go("HandsHandler"));
			hands.manoDart = Kit.GuiTex("ManoDart", "Mano_Dart", 0.15f, 0.3f, new Rect(-48, -48, 96, 96), gui);
			hands.manoHorizontal = Kit.GuiTex("ManoHorizontal", "Mano_Horizontal", 0.15f, 0.3f, new Rect(-48, -48, 96, 96), gui);
			hands.manoNunChuck = Kit.GuiTex("ManoNunChuck", "Mano_Nunchuck", 0.15f, 0.3f, new Rect(-48, -48, 96, 96), gui);
			hands.manoVertical = Kit.GuiTex("ManoVertical", "Mano_Vertical", 0.15f, 0.3f, new Rect(-48, -48, 96, 96), gui);
			foreach (GUITexture t in new[] { hands.manoDart, hands.manoHorizontal, hands.manoNunChuck, hands.manoVertical }) t.enabled = false;
		}
	}
}
