// The logo movies after the boot, each a VideoPlayback that goes on to the next scene, and the cup's intro movie.
using UnityEngine;

namespace Scenes
{
	static class Movie
	{
		public static void Build(string video, string next)
		{
			Kit.MainCamera();
			VideoPlayback v = Kit.Add<VideoPlayback>(Kit.Go("VideoPlayback"));
			v.videoName = video;
			v.nextScene = next;
			v.skipVideo = true;
		}
	}

	public static class Slang { public static void Build() { Movie.Build("Slang", "Quadelio"); } }
	public static class Quadelio { public static void Build() { Movie.Build("Quadelio", "Drasator"); } }
	public static class Drasator { public static void Build() { Movie.Build("Drasator", "FirstScene"); } }
	public static class FirstScene { public static void Build() { Movie.Build("FirstScene", "TitleScreen"); } }
	public static class Tournament_Video { public static void Build() { Movie.Build("Tournament", "Tournament"); } }
}
