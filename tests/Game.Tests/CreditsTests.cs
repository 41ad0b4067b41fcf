// The credits: from the title's Options, Credits; the slides scroll up and loop; A on remote 0 goes back to
// the title's Options screen, except while an unsupported-extension message stands.
using UnityEngine;
using Xunit;

public class CreditsTests
{
	static Session ToCredits()
	{
		Session s = Play.Start(Play.NewSave());
		// The path goes from the title to Options, then to Credits.
		s.Run(new[] { "until-scene TitleScreen 30", "wait 1", "tap 0 A", "wait 5", "point 0 @OptionsButton", "tap 0 A", "wait 2",
			"point 0 @CreditsButton", "tap 0 A", "until-scene Creditos 10", "wait 1" });
		return s;
	}

	static GUITexture Slide(int n) { return GameObject.Find("Slide" + n).guiTexture; }

	[Fact]
	public void TheSlidesScrollUpAndLoopAndABringsBackTheTitlesOptions()
	{
		Session s = ToCredits();
		Assert.Equal("Credits0/Slide1", Slide(1).texture.name);
		float y = Slide(1).transform.position.y;
		s.Wait(5f);
		// Slide 1 must rise more than 0.04 in 5 s.
		Assert.True(Slide(1).transform.position.y > y + 0.04f);
		// the first slide leaves the screen, and comes back in when the last has left it
		s.Wait(100f);
		Assert.False(Slide(1).enabled);
		Assert.True(Slide(4).enabled);
		// The wait for slide 1 to return is bounded to 400 s.
		for (int i = 0; i < 400 && !Slide(1).enabled; i++) s.Wait(1f);
		Assert.True(Slide(1).enabled);
		Assert.True(Slide(1).transform.position.y < 0.02f);
		// When slide 1 has re-entered near the bottom, slide 4 is far below it.
		Assert.True(Slide(4).transform.position.y < -2.9f);

		s.Run(new[] { "tap 0 A", "until-scene TitleScreen 10", "wait 2" });
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Equal(MenuState.Options, Play.Find<SelectionScreenManager>().currentScreen);
	}

	[Fact]
	public void AIsIgnoredWhileAnUnsupportedExtensionIsPlugged()
	{
		Session s = ToCredits();
		// Plugging a classic extension into remote 1 raises the message. Remote 0's A is ignored
		// until core is plugged back.
		s.Step("extension 1 classic");
		Assert.Equal(ChavoMessageType.UnsupportedExtension, Play.Find<MessageContainer>().curMessage);
		s.Run(new[] { "tap 0 A", "extension 1 core", "wait 3" });
		Assert.Equal("Creditos", Application.loadedLevelName);
		Assert.True(Slide(1).enabled);
		s.Run(new[] { "tap 0 A", "until-scene TitleScreen 10" });
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}
}
