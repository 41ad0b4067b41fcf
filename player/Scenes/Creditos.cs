// "Creditos": the credits slides, one screen each, stacked from the screen's bottom down, that scroll up and loop with
// the credits music; A on remote 0 fades out and goes back to the title's Options screen.
using UnityEngine;

namespace Scenes
{
	public static class Creditos
	{
		public static void Build()
		{
			Kit.MainCamera();
			CreditosSlide s = Kit.Add<CreditosSlide>(Kit.Go("CreditosSlide"));
			s.slides = new Transform[4];
			for (int i = 0; i < s.slides.Length; i++)
				// the slide's texture comes from the credits bundle of the saved language
				s.slides[i] = Kit.GuiTex("Slide" + (i + 1), null, 0.5f, -i, new Rect(-320, 0, 640, 480)).transform;
			s.creditsMusic = Kit.Clip("music_credits", 60f);
			s.fadeExit = Kit.Go("FadeExit", typeof(MeshRenderer));
			s.fadeExit.active = false;
			Kit.Add<CreditosAudio>(Kit.Go("CreditosAudio"));
		}
	}
}
