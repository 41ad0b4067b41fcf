// The boot: options.bin and banner.bin checked and written anew on the NAND, then the routing by PlayerPrefs;
// the "Executor" restart.
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Every test reads and damages this copy under the save folder that Play.NewSave hands out, so
	/// the path must match where the boot writes options.bin.
	/// </summary>
	static string Options(string save) { return Path.Combine(save, "nand", "title", "chavo", "options.bin"); }

	/// <summary>
	/// Runs the block through GetCRC with false and passes only if every returned byte is zero. A
	/// block whose own CRC was stored at offset 60, as in the zero-check test, comes out all zeros,
	/// and any changed byte leaves a non-zero one.
	/// </summary>
	static bool CrcChecks(byte[] block)
	{
		CRC crc = (CRC)new GameObject("crc").AddComponent(typeof(CRC));
		foreach (byte b in crc.GetCRC(block, false)) if (b != 0) return false;
		return true;
	}

	[Fact]
	public void AnEmptySaveFolderGetsValidFilesAndTheLogosFollow()
	{
		string save = Play.NewSave();
		string output = Play.Run(save, "until-scene Slang 30");
		Assert.Contains("scene Slang", output);
		byte[] options = File.ReadAllBytes(Options(save));
		Assert.Equal(64, options.Length);
		Assert.Equal(61600, new FileInfo(Path.Combine(save, "nand", "title", "chavo", "banner.bin")).Length);
		Assert.True(CrcChecks(options));
		// Values of a freshly written file; offset 11 is chosen as 1 plus the value checked at
		// offset 32.
		Assert.Equal(10, options[32]);
		Assert.Equal(1, options[1 + 10]);
	}

	[Fact]
	public void TheSavedLanguageIsReadBackOnTheNextRun()
	{
		string save = Play.NewSave();
		// The first run starts with "en" and writes the file. The second run passes "es", yet the
		// language read back is 1, so the stored value wins over the start argument.
		Play.Start(save, "en").Run(new[] { "until-scene Slang 30" });
		Session s = Play.Start(save, "es");
		s.Run(new[] { "until-scene Slang 30" });
		Assert.Equal(1, Play.Find<GameOptions>().getOptionsData().language);
	}

	[Fact]
	public void ABrokenCrcShowsTheCorruptedMessageAndAOnRemote0WritesTheFileAnew()
	{
		string save = Play.NewSave();
		Play.Run(save, "until-scene Slang 30");
		byte[] options = File.ReadAllBytes(Options(save));
		// Flipping the low bit of byte 34 breaks the CRC but keeps the length at 64; the next
		// lines write the file back and prove the check fails before booting.
		options[34] ^= 0x01;
		File.WriteAllBytes(Options(save), options);
		Assert.False(CrcChecks(options));

		Session s = Play.Start(save);
		// Six seconds give the boot time to read the broken file and raise DataCorrupted, and
		// Slang must not have loaded yet.
		s.Run(new[] { "wait 6", "screen" });
		Assert.Equal(ChavoMessageType.DataCorrupted, Play.Find<MessageContainer>().curMessage);
		Assert.Contains("Los datos guardados están dañados", Play.Output.ToString());
		Assert.DoesNotContain("scene Slang", Play.Output.ToString());
		// Only A on remote 0 makes the boot rewrite the file with a valid CRC and go on to Slang.
		s.Run(new[] { "tap 0 A", "until-scene Slang 30" });
		Assert.True(CrcChecks(File.ReadAllBytes(Options(save))));
	}

	[Fact]
	public void TheCrcOfABlockChecksToZeroAndAChangedByteDoesNot()
	{
		OptionsData data = new OptionsData(32, 29);
		data.language = 2;
		byte[] block = NANDManagement.RawSerialize(data);
		CRC crc = (CRC)new GameObject("crc").AddComponent(typeof(CRC));
		// GetCRC with true gives the value stored at offset 60; with it in place, the false check
		// comes out all zeros.
		crc.GetCRC(block, true).CopyTo(block, 60);
		Assert.True(CrcChecks(block));
		block[5] = 1;
		Assert.False(CrcChecks(block));
	}

	// The restart keeps PlayerPrefs: back to the title's character selection with the players restored, or to the menu.
	[Theory]
	[InlineData(0, "TitleScreen")]
	[InlineData(1, "MainMenu")]
	public void TheExecutorRestartRoutesByPlayerPrefs(int controlFlag, string scene)
	{
		string save = Play.NewSave();
		Session s = Play.Start(save);
		s.Run(new[] { "until-scene Slang 30" });
		// PlayerPrefs survive the scene change, so keys set after the boot decide where Executor
		// leads. P0Char 3 becomes Popis and P0Status 1 an NPC player. ControlFlag 0 leads to the
		// title's character selection, and 1 to the menu with LastGame 11 and player 2
		// non-invited.
		PlayerPrefs.SetInt("ControlFlag", controlFlag);
		PlayerPrefs.SetInt("InitialScene", 1);
		PlayerPrefs.SetInt("CharacterSelection", 1);
		PlayerPrefs.SetInt("LastGame", 11);
		PlayerPrefs.SetInt("P0Char", 3);
		PlayerPrefs.SetInt("P0Status", 1);
		PlayerPrefs.SetInt("P2NonInvited", 1);
		Application.LoadLevel("Executor");
		s.Run(new[] { "until-scene " + scene + " 30" });
		// Carriage returns are dropped so the three scene lines match whichever line ending the
		// output uses.
		Assert.Contains("scene Executor\nscene Starting\nscene " + scene, Play.Output.ToString().Replace("\r", ""));
		selectedPlayer p0 = Play.Find<GameStateMaster>().getSelectedPlayers()[0];
		Assert.Equal(Characters.Popis, p0.characterNumber);
		Assert.True(p0.npcPlayer);
		Menu menu = Play.Find<Menu>();
		if (controlFlag == 0) Assert.Equal(MenuState.CharacterSelection, menu.GetLastState());
		else { Assert.Equal(11, menu.GetLastGame()); Assert.True(Play.Find<GameStateMaster>().nonInvitedPlayer[2]); }
	}
}
