// A minigame loaded straight after the boot, as the free-play menu leaves it: the four players seated (true: human).
using UnityEngine;

public static class FreePlay
{
	public static Session Load(string scene, int seed, params bool[] humans)
	{
		Session s = Play.Start(Play.NewSave(), "es", seed);
		s.Frame();
		GameStateMaster master = Play.Find<GameStateMaster>();
		// humans needs at least four values; seat i gets i.
		for (byte i = 0; i < 4; i++) master.setPlayer(i, i, humans[i]);
		Application.LoadLevel(scene);
		s.Frame();
		return s;
	}

	// Dense places by score, as most games rank them: 1 + the number of different better scores.
	public static byte[] Places(int[] scores, bool higherIsBetter) { return Places(scores, higherIsBetter, true); }

	// Places by score, equal scores sharing one: 1 + the better players (dense: 1 + the different better scores).
	public static byte[] Places(int[] scores, bool higherIsBetter, bool dense)
	{
		byte[] places = new byte[scores.Length];
		for (int i = 0; i < scores.Length; i++)
		{
			System.Collections.Generic.List<int> better = new System.Collections.Generic.List<int>();
			// Scores 3,3,1,0 with higher better give 1,1,2,3 when dense and 1,1,3,4 otherwise,
			// because the two 3s count once or twice.
			foreach (int o in scores) if ((higherIsBetter ? o > scores[i] : o < scores[i]) && !(dense && better.Contains(o))) better.Add(o);
			places[i] = (byte)(1 + better.Count);
		}
		return places;
	}

	// How far a ball's move over the ground while the button is held shows on the screen
	public static Vector3 OnScreen(Session s, Transform ball, string button)
	{
		Vector3 before = ball.position;
		s.Step("press 0 " + button);
		s.Step("wait 1");
		s.Step("release 0 " + button);
		Vector3 move = ball.position - before;
		// Height is dropped, so only the move over the ground is projected.
		move.y = 0f;
		return Camera.main.WorldToScreenPoint(before + move) - Camera.main.WorldToScreenPoint(before);
	}
}
