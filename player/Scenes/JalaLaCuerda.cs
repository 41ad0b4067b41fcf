// The cup's final, the tug of war: four players (in playerIndex order) seated at the rope's ends by the game, the
// characters' models, the medal point that flies, the camera's two targets, the music and the closing fade.
using UnityEngine;

namespace Scenes
{
	public static class JalaLaCuerda
	{
		public static void Build()
		{
			Frame.Build();
			CanonrusoCamera camera = Kit.Add<CanonrusoCamera>(Camera.main.gameObject);
			// The camera has two targets: Init, high at (0, 8, -12), and Game, closer at (0, 3,
			// -7).
			camera.targets = new Transform[] { Kit.Go("Init").transform, Kit.Go("Game").transform };
			camera.targets[0].position = new Vector3(0f, 8f, -12f);
			camera.targets[1].position = new Vector3(0f, 3f, -7f);

			JalalacuerdaRope rope = Kit.Add<JalalacuerdaRope>(Kit.Go("Rope"));
			GameObject go = Kit.Go("JalalacuerdaGame");
			JalalacuerdaSeats seats = Kit.Add<JalalacuerdaSeats>(go);
			// The seats are children of the rope, but their world positions are set; the rope is
			// at the origin, so local and world coordinates agree.
			seats.aloneSeat = Kit.Go("AloneSeat", rope.transform).transform;
			seats.aloneSeat.position = new Vector3(-3f, 0f, 0f);
			seats.seats = new Transform[3];
			// One seat alone at x = -3 faces three in a row at x = 1.5, 2.5 and 3.5.
			for (int i = 0; i < 3; i++)
				(seats.seats[i] = Kit.Go("Seat" + i, rope.transform).transform).position = new Vector3(1.5f + i, 0f, 0f);

			// JalalacuerdaGame sits on the same object as the seats.
			JalalacuerdaGame game = Kit.Add<JalalacuerdaGame>(go);
			game.players = new JalalacuerdaPlayer[4];
			for (int i = 0; i < 4; i++)
			{
				game.players[i] = Kit.Add<JalalacuerdaPlayer>(Kit.Go("Player" + i));
				// playerIndex runs from 0 to 3, like the names Player0 to Player3.
				game.players[i].playerIndex = i;
			}
			// medalPrefab holds the JalalacuerdaMedal component of a prefab object, not the
			// GameObject itself.
			game.medalPrefab = Kit.Add<JalalacuerdaMedal>(Kit.Prefab("Medal", typeof(MeshRenderer)));
			game.chavo = Kit.Prefab("Chavo", typeof(MeshRenderer)).transform;
			game.quico = Kit.Prefab("Quico", typeof(MeshRenderer)).transform;
			game.nono = Kit.Prefab("Nono", typeof(MeshRenderer)).transform;
			game.popis = Kit.Prefab("Popis", typeof(MeshRenderer)).transform;

			JalalacuerdaAudioContainer audio = Kit.Add<JalalacuerdaAudioContainer>(Kit.Go("AudioContainer"));
			audio.dianasMusicStart = Kit.Clip("dianasMusicStart", 2f);
			audio.laCuerdaMusic = Kit.Clip("laCuerdaMusic", 30f);
			audio.ropeSound = Kit.Clip("ropeSound");
			audio.surpriseSounds = Kit.Clips("surprise1", "surprise2");
			audio.gameOverSounds = Kit.Clips("gameOver1", "gameOver2");

			GameObject fade = Kit.Go("FadeOut", typeof(MeshRenderer));
			fade.renderer.material = new Material((Shader)null);
			// JalalacuerdaFadeOut goes on an object that has a renderer and its own material.
			Kit.Add<JalalacuerdaFadeOut>(fade);
		}
	}
}
