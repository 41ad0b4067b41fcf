// "Ranking": after a minigame, the four characters on the stand by place, each place, medal and score text, the winner
// happy and the others sad, Next and Retry (free play) or the medals page (cup).
using UnityEngine;

namespace Scenes
{
	public static class Ranking
	{
		/// <summary>
		/// The order Chavo, Quico, Nono, Popis fixes the index of every per-character array filled
		/// below, starting with the "&lt;name&gt;Ranking" models.
		/// </summary>
		static readonly string[] s_Characters = { "Chavo", "Quico", "Nono", "Popis" };

		public static void Build()
		{
			Kit.MainCamera();
			Transform gui = Kit.Go("RankingGUI").transform;
			// Next sits at x 0.85 and Retry at x 0.15, both at height 0.08.
			CommonButtonBehavior next = MainMenu.Button("NextButton", 0.85f, 0.08f, gui), retry = MainMenu.Button("RetryButton", 0.15f, 0.08f, gui);
			GameObject go = Kit.Go("RankingManager");
			RankingManager m = Kit.Add<RankingManager>(go);
			Kit.Add<RankingLanguageManager>(go);
			m.nextButton = next;
			m.retryButton = retry;
			m.characterInstances = new Transform[4];
			m.parentContainer = new Transform[4];
			m.playerPositions = new Transform[4];
			m.winnerParticles = new TitleScreenParticles[4];
			m.t_Places = new GUITexture[4];
			m.t_BGs = new GUITexture[4];
			m.t_Medals = new GUITexture[4];
			m.t_Score = new GUIText[4];
			// The happy and sad voice arrays keep four null slots; nothing here fills them.
			m.sndVoicesHappy = new AudioClip[4];
			m.sndVoicesSad = new AudioClip[4];
			// indexPositions starts as the identity order 0, 1, 2, 3.
			m.indexPositions = new byte[] { 0, 1, 2, 3 };
			for (int i = 0; i < 4; i++)
			{
				GameObject model = Kit.Go(s_Characters[i] + "Ranking");
				Kit.Anim(model, "IdleWait", 2f, "HappyStart", 1f, "HappyLoop", 2f, "SadStart", 1f, "SadLoop", 2f);
				m.characterInstances[i] = model.transform;
				m.parentContainer[i] = Kit.Go("Container" + i).transform;
				m.playerPositions[i] = Kit.Go("Position" + i).transform;
				// Stand positions run x = -3, -1, 1, 3, the same spacing the minigames use for
				// their players.
				m.playerPositions[i].position = new Vector3(-3f + 2f * i, 0, 0);
				GameObject fireworks = Kit.Go("WinnerParticles" + i, typeof(ParticleEmitter));
				m.winnerParticles[i] = Kit.Add<TitleScreenParticles>(fireworks);
				m.winnerParticles[i].emitters = new ParticleEmitter[] { fireworks.particleEmitter };
				// Each fireworks object lists only its own emitter, and it starts with emit off.
				fireworks.particleEmitter.emit = false;
				// Columns fall at x = 0.2, 0.4, 0.6, 0.8. For example, i = 2 gives 0.6. The place
				// and medal share y 0.45 above the background (0.3) and the score (0.25).
				float x = 0.2f + 0.2f * i;
				m.t_BGs[i] = Panel("BG" + i, x, 0.3f, new Rect(-56, -40, 112, 80), gui);
				m.t_Places[i] = Panel("Place" + i, x, 0.45f, new Rect(-32, -32, 64, 64), gui);
				m.t_Medals[i] = Panel("Medal" + i, x, 0.45f, new Rect(-32, -32, 64, 64), gui);
				m.t_Score[i] = Kit.GuiText("Score" + i, x, 0.25f, gui);
				m.t_Score[i].enabled = false;
			}
			m.t_Title = Kit.GuiTex("RankingTitle", "Ranking", 0.5f, 0.9f, new Rect(-128, -24, 256, 48), gui);
			m.t_Title.enabled = false;
			m.t_BGTextures = Kit.Texs("BG_P1", "BG_P2", "BG_P3", "BG_P4");
			m.t_PlaceTextures = Kit.Texs("Place_1st", "Place_2nd", "Place_3rd", "Place_4th");
			// The texture arrays follow place order, first to fourth, so index 3 of the medals is
			// "Medal_None".
			m.t_MedalsTextures = Kit.Texs("Medal_Gold", "Medal_Silver", "Medal_Bronze", "Medal_None");
			m.t_Cursor = Kit.Tex("Cursor");
			m.sndRanking = Kit.Clip("music_ranking", 20f);
			m.sndFireworks = Kit.Clip("fx_fireworks");
			m.fadeInTournament = Kit.Go("FadeInTournament");
			m.fadeInTournament.active = false;
			m.fadeInMenu = Kit.Go("FadeInMenu");
			// Both fade objects start inactive.
			m.fadeInMenu.active = false;

			FaceChanger faces = Kit.Add<FaceChanger>(Kit.Go("FaceChanger"));
			// faceMaterials must already be non-null with at least four slots, or this loop
			// throws. It fills slots 0 to 3 with shaderless materials.
			for (int c = 0; c < 4; c++) faces.faceMaterials[c] = new Material((Shader)null);
		}

		// a GUITexture under an object whose Animation plays its Intro and Outro
		static GUITexture Panel(string name, float x, float y, Rect inset, Transform parent)
		{
			// The Intro/Outro Animation lives on the "<name>Anim" holder, while the GUITexture
			// returned to the caller is its child and starts disabled.
			GameObject holder = Kit.Go(name + "Anim", parent);
			Kit.Anim(holder, "Intro", 0.5f, "Outro", 0.5f);
			GUITexture g = Kit.GuiTex(name, null, x, y, inset, holder.transform);
			g.enabled = false;
			return g;
		}
	}
}
