// The frame that every minigame scene shares: the main camera, "HUDManager" (Ready/Go/Finish, pause buttons and fades),
// "CommonHUD" (the four player panels, glows "P0GlowAnim".."P3GlowAnim", the clock), the TimerManager and "FaceChanger".
using UnityEngine;

namespace Scenes
{
	public static class Frame
	{
		/// <summary>
		/// Defaults: four corners, clock counting up, 60 s limit and 10 s of danger.
		/// </summary>
		public static HudManager Build() { return Build(CommonHUDType.FourCorners, CommonClockType.ClockUP, 60f, 10f); }

		public static HudManager Build(CommonHUDType layout, CommonClockType clock, float timeLimit, float dangerTime)
		{
			// The camera is created first, because the scenes look up "Main Camera" right after
			// this returns.
			Kit.MainCamera();

			// the pause buttons start before the HudManager, which hides them
			GameObject hudObject = Kit.Go("HUDManager");
			Transform h = hudObject.transform;
			// Resume, Retry and Exit stack at y 0.6, 0.45 and 0.3. Yes and No reuse the heights of
			// Retry and Exit.
			CommonButtonBehavior[] buttons = { Button("ResumeButton", 0.6f, h), Button("RetryButton", 0.45f, h), Button("ExitButton", 0.3f, h),
				Button("YesButton", 0.45f, h), Button("NoButton", 0.3f, h) };
			HudManager hud = Kit.Add<HudManager>(hudObject);
			// Only the pause fade gets a PauseFade, with a speed of 1; the white fade is the plain
			// plane.
			hud.fadePause = Fade("FadePause", h, true);
			hud.fadePause.active = false;
			hud.fadeWhite = Fade("FadeWhite", h, false);
			hud.fadeWhite.active = false;
			hud.t_Cursor = Kit.Tex("Cursor");
			// The sounds are in order: ready, go, finish.
			hud.Sounds = Kit.Clips("snd_ready", "snd_go", "snd_finish");
			hud.titleLabel = Kit.GuiTex("PauseTitle", null, 0.5f, 0.8f, new Rect(-128, -32, 256, 64), h);
			hud.resumeButton = buttons[0];
			hud.retryButton = buttons[1];
			hud.exitButton = buttons[2];
			hud.affirmativeButton = buttons[3];
			hud.negativeButton = buttons[4];
			hud.questionLabel = Kit.GuiTex("QuestionLabel", null, 0.5f, 0.6f, new Rect(-128, -24, 256, 48), h);
			GameObject message = Kit.Go("Message", h);
			Kit.Anim(message, "Intro", 0.5f, "Outro", 0.5f);
			hud.messageButton = Kit.GuiTex("MessageButton", null, 0.5f, 0.5f, new Rect(-160, -60, 320, 120), message.transform);

			CommonHUD common = Kit.Add<CommonHUD>(Kit.Go("CommonHUD"));
			common.myHUD = layout;
			common.myClock = clock;
			common.fontSize8 = new Font();
			for (int i = 0; i < 4; i++)
			{
				string p = "P" + i;
				common.BG[i] = Kit.Tex(p + "_BG");
				// (Characters)i gives the enum member's name, such as "Face_" plus the name. If i
				// has no member, C# gives the digit instead.
				common.face[i] = Kit.Tex("Face_" + (Characters)i);
				common.extraFace[i] = Kit.Tex("ExtraFace_" + (Characters)i);
				common.npcStatus[i] = Kit.Tex(p + "_CPU");
				common.humanStatusSpanish[i] = Kit.Tex(p + "_Jugador");
				common.humanStatusEnglish[i] = Kit.Tex(p + "_Player");
				// These elements are made at position 0 with an empty Rect.
				common.GUIBG[i] = Kit.GuiTex(p + "BG", null, 0, 0, new Rect(), common.transform);
				common.GUIExtraFace[i] = Kit.GuiTex(p + "ExtraFace", null, 0, 0, new Rect(), common.transform);
				common.GUIFace[i] = Kit.GuiTex(p + "Face", null, 0, 0, new Rect(), common.transform);
				common.GUIStatus[i] = Kit.GuiTex(p + "Status", null, 0, 0, new Rect(), common.transform);
				common.GUIScore[i] = Kit.GuiText(p + "Score", 0, 0, common.transform);
				GameObject glow = Kit.Go(p + "GlowAnim", common.transform);
				Kit.Anim(glow, "InOut", 1f);
				common.glowRoot[i] = glow.transform;
				common.glowGuiTexturesPos[i] = Kit.GuiTex(p + "GlowPos", p + "_GlowPositive", 0, 0, new Rect(), glow.transform);
				common.glowGuiTexturesNeg[i] = Kit.GuiTex(p + "GlowNeg", p + "_GlowNegative", 0, 0, new Rect(), glow.transform);
				// Both glow textures start hidden.
				common.glowGuiTexturesPos[i].enabled = common.glowGuiTexturesNeg[i].enabled = false;
			}
			// There are five lose backgrounds and nine clock textures. The arrays are not
			// allocated here, so they must already be large enough.
			for (int i = 0; i < 5; i++) common.BGLose[i] = Kit.Tex("BGLose" + i);
			for (int i = 0; i < 9; i++) common.clockElements[i] = Kit.Tex("Clock" + i);

			// This object carries its own AudioSource for the danger sound.
			GameObject timer = Kit.Go("TimerManager", typeof(AudioSource), typeof(TimerManager));
			TimerManager t = (TimerManager)timer.GetComponent(typeof(TimerManager));
			t.Limit = timeLimit;
			t.DangerTimer = dangerTime;
			t.DangerSound = Kit.Clip("snd_danger");

			FaceChanger faces = Kit.Add<FaceChanger>(Kit.Go("FaceChanger"));
			string[] names = { "Chavo", "Quico", "Nono", "Popis" };
			for (int c = 0; c < 4; c++) faces.faceMaterials[c] = new Material((Shader)null);
			faces.chavoFaces = Faces(names[0]); faces.quicoFaces = Faces(names[1]); faces.nonoFaces = Faces(names[2]); faces.popisFaces = Faces(names[3]);
			return hud;
		}

		static Texture2D[] Faces(string character)
		{
			// GetNames returns the names in order of their values, so each texture's index matches
			// its expression's place in that order.
			string[] e = System.Enum.GetNames(typeof(Expressions));
			Texture2D[] t = new Texture2D[e.Length];
			for (int i = 0; i < e.Length; i++) t[i] = Kit.Tex(character + "_" + e[i]);
			return t;
		}

		// A full-screen plane whose colour PauseFade fades.
		static GameObject Fade(string name, Transform parent, bool pause)
		{
			GameObject go = Kit.Go(name, parent, typeof(MeshRenderer));
			go.renderer.material = new Material((Shader)null);
			// The pause flag decides whether the plane gets a PauseFade.
			if (pause) Kit.Add<PauseFade>(go).fadeSpeed = 1f;
			return go;
		}

		// A pause button, hidden until the pause.
		static CommonButtonBehavior Button(string name, float y, Transform parent)
		{
			// The button is centred at x 0.5 and is 192 by 48.
			CommonButtonBehavior b = Kit.Button(name, null, 0.5f, y, new Rect(-96, -24, 192, 48), parent);
			b.guiTexture.enabled = false;
			return b;
		}
	}
}
