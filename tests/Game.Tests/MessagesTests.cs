// The system messages: a needed remote disconnected, HOME while saving, a NAND without room at the boot.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MessagesTests
{
	/// <summary>
	/// True if any entry in Host.Draws contains the text.
	/// </summary>
	static bool Drawn(string what) { return Host.Draws.Any(d => d.Contains(what)); }

	static void UntilNoMessage(Session s)
	{
		// Frames run until no message shows and GameOptions has finished initialising.
		MessageContainer messages = Play.Find<MessageContainer>();
		while (messages.curMessage != ChavoMessageType.None || !Play.Find<GameOptions>().initializationProcessDone) s.Frame();
	}

	[Fact]
	public void ADisconnectedPlayersRemoteFreezesTheGameWithItsNumberUntilItIsBack()
	{
		Session s = FreePlay.Load("Pozole", 0, true, true, false, false);
		UntilNoMessage(s);
		s.Wait(3);
		// Time.time frozen at this value, to one decimal, shows that the game stopped while the
		// remote was away.
		float gameTime = Time.time;
		s.Step("disconnect 1");
		s.Wait(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(gameTime, Time.time, 1);
		// Remote index 1 is shown as Wii Remote 2, and remote 1 is not named.
		Assert.True(Drawn("label \"Se ha interrumpido la comunicación con el Wii Remote 2.\""));
		Assert.False(Drawn("Wii Remote 1"));

		s.Step("connect 1");
		s.Wait(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(ChavoMessageType.None, Play.Find<MessageContainer>().curMessage);
		Assert.False(Drawn("Wii Remote"));
		// Once the remote is back, time runs past the frozen value.
		Assert.True(Time.time > gameTime + 0.5f);
	}

	[Fact]
	public void HomeIsRefusedWithTheDeniedIconWhileSavingAndOpensTheHomeMenuWithTimeStoppedOnceSaved()
	{
		Session s = Play.Start(Play.NewSave());
		s.Wait(0.5f);
		Assert.Equal(ChavoMessageType.SavingData, Play.Find<MessageContainer>().curMessage);
		// WiiHomeMenu.shown counts openings and tells whether HOME took effect.
		int shown = WiiHomeMenu.shown;
		s.Step("home");
		Assert.Equal(shown, WiiHomeMenu.shown);
		Assert.Equal(1f, Time.timeScale);
		// HOME during saving draws the DeniedHome icon without stopping time, and the icon is gone
		// 1.2 s later.
		Assert.True(Drawn("texture DeniedHome"));
		s.Wait(1.2f);
		Assert.False(Drawn("texture DeniedHome"));

		UntilNoMessage(s);
		s.Step("home");
		Assert.Equal(shown + 1, WiiHomeMenu.shown);
		// Once saving is done, HOME opens the menu with timeScale 0, and time runs again 0.5 s
		// later.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Drawn("texture DeniedHome"));
		s.Wait(0.5f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ANandWithoutRoomAtTheBootLeadsToMessageSceneAndAToDataManagement()
	{
		Player.Options o = new Player.Options();
		// NandFull makes the boot find too little room.
		o.Save = Play.NewSave(); o.NandFull = true;
		Session s = new Session(o, Play.Output = new StringWriter());
		s.Step("until-scene MessageScene 10");
		s.Wait(0.5f);
		Assert.Equal(ChavoMessageType.NotEnoughBlocks, Play.Find<MessageContainer>().curMessage);
		Assert.Equal("No hay espacio libre suficiente en la memoria de la consola Wii.", ((GUIText)GameObject.Find("MessageText").GetComponent(typeof(GUIText))).text);
		// No options file is written to the save folder.
		Assert.False(File.Exists(Path.Combine(o.Save, "nand", "title", "chavo", "options.bin")));

		s.Step("tap 0 A");
		Assert.True(s.Ended);
		// Pressing A returns to the system's data management and ends the session.
		Assert.True(WiiOS.returnedToDataManager);
		Assert.Contains("Wii System Memory screen", Play.Output.ToString());
	}

	[Fact]
	public void AFullNandRefusesTheOptionsSaveAndKeepsTheOldFile()
	{
		string save = Play.NewSave(), options = Path.Combine(save, "nand", "title", "chavo", "options.bin");
		// A first run to the title screen writes options.bin and gives the file to compare
		// against.
		Play.Run(save, "until-scene TitleScreen 30");
		byte[] before = File.ReadAllBytes(options);
		Player.Options o = new Player.Options();
		o.Save = save; o.NandFull = true;
		// A second session, with a full NAND, changes the music volume in the options menu and
		// leaves.
		new Session(o, Play.Output = new StringWriter()).Run(new[] { "until-scene TitleScreen 30", "wait 1", "tap 0 A", "wait 5",
			"point 0 @OptionsButton", "tap 0 A", "wait 2", "point 0 340 276", "press 0 A", "release 0 A", "tap 0 MINUS", "wait 3" });
		// The volume changes in memory to 0.2, no message remains and the file bytes are
		// unchanged.
		Assert.Equal(0.2f, Play.Find<AudioManager>().masterMusicVolume, 3);
		Assert.Equal(ChavoMessageType.None, Play.Find<MessageContainer>().curMessage);
		Assert.Equal(before, File.ReadAllBytes(options));
	}
}
