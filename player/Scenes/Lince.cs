// "Lince": the main card over a row of six table cards across the middle of the screen; the players race to click
// the table card with the main card's face.
using UnityEngine;

namespace Scenes
{
	public static class Lince
	{
		public static void Build()
		{
			Frame.Build(CommonHUDType.FourCorners, CommonClockType.ClockDown, 60f, 10f);
			// Frame.Build has to come first: if no CommonHUD is in the scene, the cast yields null
			// and common.gameObject just below throws NullReferenceException.
			CommonHUD common = (CommonHUD)Object.FindObjectOfType(typeof(CommonHUD));
			Host.Prefab(common.gameObject);
			// Ten units back from the z 0 plane where every card sits.
			GameObject.Find("Main Camera").transform.position = new Vector3(0, 0, -10);

			LinceManager manager = Kit.Add<LinceManager>(Kit.Go("LinceManager"));
			manager.deck = new Texture2D[24];
			// Twenty-four faces: deck index i holds the texture Face + i, so Face0 to Face23.
			for (int i = 0; i < manager.deck.Length; i++) manager.deck[i] = Kit.Tex("Face" + i);
			manager.points = 1;
			GameObject gui = Kit.Prefab("GUIManager", typeof(AudioSource));
			LinceGUIManager guiManager = Kit.Add<LinceGUIManager>(gui);
			guiManager.commonHUDPrefab = common;
			// Holds the same 60 that Frame.Build above receives.
			guiManager.limitTime = 60f;
			guiManager.dangerTimeAudio = Kit.Clip("snd_danger_time");
			manager.GUIManager = gui;

			GameObject main = Card("MainCard", new Vector3(0, 3.5f, 0));
			Kit.Anim(main, "CardLaunched", 0.5f, "CardHided", 0.5f);
			// Card always adds a LinceCard, so this lookup finds it.
			manager.mainCard = (LinceCard)main.GetComponent(typeof(LinceCard));
			for (int i = 0; i < 6; i++)
			{
				// x = -6.25 + 2.5 i gives -6.25, -3.75, -1.25, 1.25, 3.75 and 6.25, a row centred
				// on x 0 with cards 2.5 apart. The 1.6-wide colliders therefore leave 0.9 between
				// cards at unit scale.
				GameObject card = Card("Card" + i, new Vector3(-6.25f + 2.5f * i, 0, 0));
				card.tag = "Target";
				((BoxCollider)Kit.Add<BoxCollider>(card)).size = new Vector3(1.6f, 1.6f, 0.1f);
				Rigidbody body = Kit.Add<Rigidbody>(card);
				// Kinematic and without gravity, so physics does not move the cards.
				body.isKinematic = true;
				body.useGravity = false;
			}

			LinceAudioContainer audio = Kit.Add<LinceAudioContainer>(Kit.Go("LinceAudioContainer"));
			audio.linceMusic = Kit.Clip("mus_lince_loop", 30f);
			audio.cardHide = Kit.Clips("snd_card_hide01", "snd_card_hide02");
			audio.cardShowed = Kit.Clips("snd_card_showed01", "snd_card_showed02");
			audio.cardSelected = Kit.Clip("snd_card_selected");
			audio.reward = Kit.Clip("snd_reward");
			audio.lose = Kit.Clip("snd_lose");
			audio.surprise = Kit.Clips("snd_surprise01", "snd_surprise02");

			// One ParticleAnimator, shared by all four players.
			ParticleAnimator magic = Kit.Add<ParticleAnimator>(Kit.Prefab("LinceMagic", typeof(ParticleEmitter)));
			Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow };
			for (int i = 0; i < 4; i++)
			{
				LincePlayer player = Kit.Add<LincePlayer>(Kit.Go("Player" + (i + 1)));
				player.playerNumber = i + 1;
				player.playerParticles = magic;
				// Index i sets both number and colour: Player1 red, Player2 blue, Player3 green,
				// Player4 yellow.
				player.color = colors[i];
				player.selectCardSound = Kit.Clip("snd_select_card");
			}
		}

		static GameObject Card(string name, Vector3 at)
		{
			// Each call makes new materials for the card and for its Frame child, so no two cards
			// share a material.
			GameObject card = Kit.Go(name, typeof(MeshRenderer));
			card.transform.position = at;
			card.renderer.material = new Material((Shader)null);
			Kit.Go("Frame", card.transform, typeof(MeshRenderer)).renderer.material = new Material((Shader)null);
			Kit.Add<LinceCard>(card);
			return card;
		}
	}
}
