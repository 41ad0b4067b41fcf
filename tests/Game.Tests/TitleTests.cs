// The logos, the title screen's options and its character selection; the free-play menu and
// the instructions screen.
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	// From the boot to the character selection in free play.
	static Session ToSelection(string save)
	{
		Session s = Play.Start(save);
		// A is pressed at the title, then FreeButton, with a 5 s wait after each press.
		s.Run(new[] { "until-scene TitleScreen 30", "wait 1", "tap 0 A", "wait 5", "point 0 @FreeButton", "tap 0 A", "wait 5" });
		return s;
	}

	[Fact]
	public void EachRemoteTakesAFreeShieldAndPlusGivesTheRestToCpuPlayers()
	{
		Session s = ToSelection(Play.NewSave());
		// Remote 0 takes shield @0. Remote 1 first takes @3, gives it back with B, then takes @1.
		// Remote 2 points at @0, which is already taken.
		s.Run(new[] { "point 0 @0", "tap 0 A", "point 1 @3", "tap 1 A", "wait 1", "tap 1 B", "wait 1", "point 1 @1", "tap 1 A", "wait 1",
			"point 2 @0", "tap 2 A", "wait 1" });
		selectedPlayer[] players = Play.Find<GameStateMaster>().getSelectedPlayers();
		// Before PLUS, slot 2's npcPlayer flag is still false.
		Assert.False(players[2].npcPlayer);
		s.Run(new[] { "tap 0 PLUS", "until-scene MainMenu 20" });
		// After PLUS and the move to MainMenu, the four slots hold Chavo, Quico, Nhonho and Popis
		// in seat order.
		Assert.Equal(new[] { Characters.Chavo, Characters.Quico, Characters.Nhonho, Characters.Popis },
			System.Array.ConvertAll(players, p => p.characterNumber));
		Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(players, p => p.npcPlayer));
		Assert.Equal(new[] { false, false, true, true }, Play.Find<GameStateMaster>().nonInvitedPlayer);
	}

	[Fact]
	public void BackFromTheSelectionTakesItDownAndFreeAgainWaitsForAChoice()
	{
		Session s = ToSelection(Play.NewSave());
		s.Run(new[] { "point 0 @1", "tap 0 A", "wait 0.5", "tap 0 MINUS", "wait 4", "screen" });
		// After MINUS and 4 s, the output of "screen" must not list NextButton.
		Assert.DoesNotContain("(NextButton)", Play.Output.ToString());
		s.Run(new[] { "point 0 @NextButton", "tap 0 A", "wait 1", "point 0 @FreeButton", "tap 0 A", "wait 5" });
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Equal(MenuState.CharacterSelection, Play.Find<SelectionScreenManager>().currentScreen);
		// Choosing free play again returns to character selection on the title screen with no seat
		// marked non-invited.
		Assert.Equal(new[] { false, false, false, false }, Play.Find<GameStateMaster>().nonInvitedPlayer);
	}

	[Fact]
	public void OptionsAreSavedWhenLeavingAndReadBackOnTheNextRun()
	{
		string save = Play.NewSave();
		Session s = Play.Start(save);
		s.Run(new[] { "until-scene TitleScreen 30", "wait 1", "tap 0 A", "wait 5", "point 0 @OptionsButton", "tap 0 A", "wait 2",
			"point 0 @LanguagePlusButton", "tap 0 A", "wait 2", "point 0 352 276", "press 0 A", "release 0 A", "tap 0 MINUS", "wait 3" });
		// The file is read right after MINUS, so leaving the options screen must already have
		// written it under the save's nand/title/chavo folder.
		byte[] options = File.ReadAllBytes(Path.Combine(save, "nand", "title", "chavo", "options.bin"));
		Assert.Equal(new byte[] { 2, 10, 1 }, new[] { options[32], options[33], options[34] });
		// A second boot from the same save must read the file back: music volume 0.2 to three
		// decimals, and the TitleScreen1 bundle among the loaded files.
		Play.Start(save).Run(new[] { "until-scene TitleScreen 30", "wait 1" });
		Assert.Equal(0.2f, Play.Find<AudioManager>().masterMusicVolume, 3);
		Assert.Contains("/Bundles/TitleScreen/TitleScreen1.unity3d", WiiDVDFile.Loaded);
	}

	[Fact]
	public void TheMenuPagesThroughTheGamesAndPlayGivesTheChosenLevel()
	{
		Session s = ToSelection(Play.NewSave());
		s.Run(new[] { "point 0 @0", "tap 0 A", "tap 0 PLUS", "until-scene MainMenu 20", "wait 2", "screen" });
		GUIManager menu = Play.Find<GUIManager>();
		Assert.Contains("Animalario_Screen", Play.Output.ToString());
		// LEFT from the first page goes to the last one.
		s.Run(new[] { "tap 0 LEFT", "wait 1" });
		// the last page: the games past 3 pages of 8
		Assert.Equal("Lince_Screen", menu.options[3].transform.parent.GetChild(1).guiTexture.texture.name);
		// The last page does not fill every slot: slot 6 is hidden.
		Assert.False(menu.options[6].guiTexture.enabled);
		s.Run(new[] { "tap 0 RIGHT", "wait 1", "point 0 @Option1", "tap 0 A", "wait 1" });
		// Back on the first page, choosing Option1 shows a Game1 screenshot.
		Assert.StartsWith("Game1/Screenshot", menu.selectionImage.texture.name);
		Assert.False(menu.options[1].transform.parent.GetChild(2).guiTexture.enabled);
		Assert.True(menu.options[0].transform.parent.GetChild(2).guiTexture.enabled);
		s.Run(new[] { "tap 0 PLUS", "until-scene GenericINS 10" });
		// PLUS loads the instructions scene with Aros as the level to load.
		Assert.Equal("Aros", Play.Find<GameStateMaster>().levelToBeLoaded);
	}

	[Fact]
	public void TheInstructionsPageThroughTheGamesSheetsWithinTheirLimits()
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		// Skips the menus: the level is set and GenericINS loaded directly, one frame after boot.
		Play.Find<GameStateMaster>().levelToBeLoaded = "Porquiza";
		Application.LoadLevel("GenericINS");
		s.Run(new[] { "wait 3" });
		InstructionHandler h = Play.Find<InstructionHandler>();
		short[] data = Play.Find<GameStateMaster>().lvlData;
		// Porquiza's lvlData entries 1 to 3 read 1, 2 and 1.
		Assert.Equal(new short[] { 1, 2, 1 }, new[] { data[1], data[2], data[3] });
		// There are five checks but four distinct sheets: the last name repeats because RIGHT on
		// the last sheet leaves it in place.
		string[] pages = { "Porquiza0/Note1", "Porquiza0/Wiimote1", "Porquiza0/Wiimote2", "Porquiza0/Nunchuck1", "Porquiza0/Nunchuck1" };
		foreach (string page in pages)
		{
			Assert.Equal(page, h.BGSheets[3].texture.name);
			s.Run(new[] { "tap 0 RIGHT", "wait 0.3" });
		}
		// On the last sheet the plus button is hidden.
		Assert.False(h.plusButton.guiTexture.enabled);
		s.Run(new[] { "tap 0 MINUS", "until-scene MainMenu 10" });
	}

	[Fact]
	public void TheInstructionsBackButtonLeadsBackToTheMenu()
	{
		Session s = Play.Start(Play.NewSave());
		s.Run(new[] { "until-scene TitleScreen 30" });
		Play.Find<GameStateMaster>().levelToBeLoaded = "Porquiza";
		Application.LoadLevel("GenericINS");
		s.Run(new[] { "wait 3", "point 0 @BackButton", "tap 0 A", "until-scene MainMenu 10" });
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The run's output must hold no "error:" text after going back.
		Assert.DoesNotContain("error:", Play.Output.ToString());
	}
}
