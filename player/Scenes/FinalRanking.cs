// The end of a cup: "RankingLoading" (a splash) and "FinalRanking" (each player's medals counted and converted on a
// board, its place shown, the winner's platform rising with fireworks, Next).
using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// Builds the splash: a main camera, plus one object carrying the RankingLoading component,
	/// given a FaceChanger on its own object and the wide loading texture.
	/// </summary>
	public static class RankingLoading
	{
		public static void Build()
		{
			Kit.MainCamera();
			// The global:: qualifier is required because inside namespace Scenes the bare name
			// RankingLoading means this static class, not the component type.
			global::RankingLoading splash = Kit.Add<global::RankingLoading>(Kit.Go("RankingLoading"));
			splash.faceChanger = Kit.Add<FaceChanger>(Kit.Go("FaceChanger"));
			splash.loadingImageWide = Kit.Tex("RankingLoading");
		}
	}

	public static class FinalRanking
	{
		static readonly string[] Names = { "Chavo", "Quico", "Nono", "Popis" };

		/// <summary>
		/// Builds the common frame first and then looks up CommonHUD by name; if that lookup finds
		/// nothing, Find returns null and the GetComponent call throws. After that it creates one
		/// manager object and fills its arrays with the scene's objects.
		/// </summary>
		public static void Build()
		{
			Frame.Build();
			((CommonHUD)GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD))).hideOnStart = true;
			GameObject go = Kit.Go("FinalRankManager");
			RankingFinalRankManager rank = Kit.Add<RankingFinalRankManager>(go);
			Kit.Add<RankingLanguageManager>(go);
			Kit.Add<FinalRankingLoadSoundBundles>(go);

			// Characters on the floor; their places on the platform rise with it
			rank.platformCenter = Kit.Go("PlatformCenter").transform;
			rank.centralLight = Kit.Go("CentralLight").transform;
			rank.characterInstances = new Transform[4];
			rank.parentContainer = new Transform[4];
			rank.playerPositions = new Transform[4];
			rank.playerDestinations = new Transform[4];
			rank.emitters = new TitleScreenParticles[4];
			// Index i ties together Names[i], the four per-player arrays and the Container,
			// PlayerPosition and Confetti objects with the same suffix.
			for (int i = 0; i < 4; i++)
			{
				GameObject chara = Kit.Go(Names[i]);
				Kit.Anim(chara, "Idle", 1f, "SadStart", 0.5f, "SadLoop", 1f, "MomentInPoseStart", 0.5f, "MomentInPoseLoop", 1f);
				rank.characterInstances[i] = chara.transform;
				rank.parentContainer[i] = Kit.Go("Container" + i).transform;
				rank.playerPositions[i] = Kit.Go("PlayerPosition" + i).transform;
				// x = i * 1.5 - 2.25 gives -2.25, -0.75, 0.75 and 2.25, four slots centred on 0;
				// the start positions sit at z = 3.
				rank.playerPositions[i].position = new Vector3(i * 1.5f - 2.25f, 0f, 3f);
				rank.playerDestinations[i] = Kit.Go("PlayerDestination" + i, rank.platformCenter).transform;
				// Destinations use the same x values as the start positions but z = 0, so each
				// player moves straight along z to the platform.
				rank.playerDestinations[i].position = new Vector3(i * 1.5f - 2.25f, 0f, 0f);
				rank.emitters[i] = Kit.Add<TitleScreenParticles>(Kit.Go("Confetti" + i));
				// Each confetti object gets exactly one emitter on itself, with emit off, so it
				// makes no particles until it is switched on.
				rank.emitters[i].emitters = new ParticleEmitter[] { Kit.Add<ParticleEmitter>(rank.emitters[i].gameObject) };
				rank.emitters[i].emitters[0].emit = false;
			}
			// Starts as the identity order, player i in slot i.
			rank.indexPositions = new byte[] { 0, 1, 2, 3 };

			// The medals board (trophies, crowns, medals, their backgrounds) and the places, which the manager places and sizes, the title, Next and the winner
			rank.t_Medals = new GUITexture[3];
			rank.t_BGs = new GUITexture[3];
			rank.t_Score = new GUIText[3];
			string[] medal = { "Trophy", "Crown", "Medal" };
			// Rows sit at y = 0.7, 0.55 and 0.4 for Trophy, Crown and Medal; each row has its icon
			// at x 0.3, its background at 0.35 and its count text at 0.4. The empty Rect leaves
			// the size to the manager.
			for (int k = 0; k < 3; k++)
			{
				rank.t_Medals[k] = Kit.GuiTex(medal[k], medal[k], 0.3f, 0.7f - k * 0.15f, new Rect());
				rank.t_BGs[k] = Kit.GuiTex(medal[k] + "BG", "MedalBG", 0.35f, 0.7f - k * 0.15f, new Rect());
				rank.t_Score[k] = Kit.GuiText(medal[k] + "Score", 0.4f, 0.7f - k * 0.15f);
			}
			rank.t_Animations = new Animation[] { Kit.Anim(Kit.Go("MedalsBoard"), "IntroGold", 0.5f, "IntroSilver", 0.5f, "IntroBronze", 0.5f, "EndLoop", 1f) };
			rank.t_Places = new GUITexture[4];
			for (int i = 0; i < 4; i++)
			{
				// Places sit at x = 0.2, 0.4, 0.6, 0.8 along y = 0.2, with no texture, and stay
				// hidden until one of t_PlacesTextures is assigned.
				rank.t_Places[i] = Kit.GuiTex("Place" + i, null, 0.2f + i * 0.2f, 0.2f, new Rect());
				rank.t_Places[i].enabled = false;
			}
			// Place1 to Place4 are in rank order, so index n holds the texture for rank n + 1.
			rank.t_PlacesTextures = Kit.Texs("Place1", "Place2", "Place3", "Place4");
			rank.t_Title = Kit.GuiTex("Title", null, 0.5f, 0.9f, new Rect(-128f, -32f, 256f, 64f));
			GameObject next = Kit.Go("NextAnim");
			Kit.Anim(next, "Normal", 0.2f, "Over", 0.2f, "Active", 0.2f, "Intro", 0.2f);
			rank.t_Next = Kit.Add<CommonButtonBehavior>(Kit.GuiTex("NextButton", null, 0.85f, 0.1f, new Rect(-64f, -24f, 128f, 48f), next.transform).gameObject);
			rank.t_Next.guiTexture.enabled = false;
			// For a GUITexture the z value only sets draw order against other GUI elements; x and
			// y repeat the button's screen spot.
			rank.t_Next.transform.position = new Vector3(0.85f, 0.1f, 5f);
			rank.t_Cursor = Kit.Tex("Cursor");
			rank.finalFadeOut = Kit.Tex("FinalFadeOut");
			rank.fadeIn = Kit.Go("FadeIn", typeof(GUITexture));
			rank.fadeIn.guiTexture.texture = Kit.Tex("FadeIn");
			// The fade-in object starts inactive, so it draws nothing until activated.
			rank.fadeIn.active = false;
			// Kept in the same order as Names, so the winner's player index selects the texture.
			rank.winnerTextures = Kit.Texs("WinnerChavo", "WinnerQuico", "WinnerNono", "WinnerPopis");
			rank.winnerGUITexture = Kit.GuiTex("Winner", null, 0.5f, 0.5f, new Rect(-256f, -192f, 512f, 384f));
			rank.winnerDelay = 3f;
			rank.sndFireworks = Kit.Clip("snd_fireworks");
			// Both voice arrays get four slots but no clips here.
			rank.sndVoicesHappy = new AudioClip[4];
			rank.sndVoicesSad = new AudioClip[4];
			rank.musicSnd = Kit.Clips("FinalRankingIntro", "FinalRankingLoop");
		}
	}
}
