// "Pares": the cup's memory bonus. Twelve cards (six pairs) in front of the camera; the square's player turns two at a time.
using UnityEngine;

namespace Scenes
{
	public static class Pares
	{
		public static void Build()
		{
			HudManager hud = Frame.Build();

			ParesAudioContainer sounds = Kit.Add<ParesAudioContainer>(Kit.Go("ParesAudioContainer"));
			sounds.mainMusicLoop = Kit.Clip("mus_pares_loop", 30f);
			sounds.hideCarta = Kit.Clip("snd_hide_carta");
			sounds.revealCarta = Kit.Clip("snd_reveal_carta");
			sounds.selectCarta = Kit.Clip("snd_select_carta");
			sounds.chido = Kit.Clip("snd_chido");
			sounds.gacho = Kit.Clip("snd_gacho");
			sounds.fireWorks = Kit.Clip("snd_fireworks");

			ParesGameState state = Kit.Add<ParesGameState>(Kit.Go("GameState"));
			state.HUDManager = hud;
			// showTime 3 here and turnTime 0.5 below are the only timing values this scene sets.
			state.showTime = 3;
			state.cardFaces = Kit.Texs("Card0", "Card1", "Card2", "Card3", "Card4", "Card5");

			// the deck: 4 x 3 cards, 5 units in front of the camera, each a quad with a collider for the pointer's ray
			state.gameDeck = Kit.Go("GameDeck");
			// facesSide[i] holds Card(i+1).
			state.facesSide = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				GameObject card = Kit.Go("Card" + (i + 1), state.gameDeck.transform, typeof(MeshRenderer), typeof(BoxCollider), typeof(ParesCard));
				// Integer division picks the row: x = -2.25 + 1.5 (i % 4) and y = 1.3 - 1.3 (i /
				// 4). Card7 (i 6) lands at x 0.75, y 0, and the 1.2 by 1.1 colliders leave gaps of
				// 0.3 across and 0.2 down.
				card.transform.position = new Vector3(-2.25f + 1.5f * (i % 4), 1.3f - 1.3f * (i / 4), 5f);
				((BoxCollider)card.collider).size = new Vector3(1.2f, 1.1f, 0.05f);
				// A new material per card, so each card's face can differ.
				card.renderer.material = new Material((Shader)null);
				state.facesSide[i] = card;
			}

			GameObject wood = Kit.Prefab("Wood");
			// The sign animates as a child of the wood, with the clips Intro and Out.
			Kit.Anim(Kit.Go("WoodSign", wood.transform), "Intro", 1f, "Out", 0.8f);
			state.wood = wood;
			state.instruction1 = Kit.GuiTex("Instruction1", null, 0.5f, 0.5f, new Rect(-200, -120, 400, 240));
			state.fadeWhite = Kit.Go("FadeWhite", typeof(MeshRenderer));
			state.fadeWhite.active = false;

			MedalLauncher medals = Kit.Add<MedalLauncher>(Kit.Go("MedalLauncher"));
			// One unit short of the deck's z of 5.
			medals.transform.position = new Vector3(0f, 0f, 4f);
			medals.medal = Kit.Prefab("Medal", typeof(MeshRenderer));
			// Each medal kind gets its own material.
			medals.bronceMedal = new Material((Shader)null);
			medals.silverMedal = new Material((Shader)null);
			medals.goldMedal = new Material((Shader)null);
			state.medalLauncher = medals;
			InstantiateFireworks fireworks = Kit.Add<InstantiateFireworks>(Kit.Go("Fireworks"));
			fireworks.firework = Kit.Prefab("Firework", typeof(ParticleEmitter));
			fireworks.enabled = false;
			state.fireworks = fireworks;

			// The single ParesPlayer is linked to the state; the state is given no reference back
			// to it here.
			ParesPlayer player = Kit.Add<ParesPlayer>(Kit.Go("ParesPlayer"));
			player.gameState = state;
			player.turnTime = 0.5f;
			player.pairsToFind = 2;
			player.particles = Kit.Prefab("SelectParticles", typeof(ParticleEmitter));
		}
	}
}
