using UnityEngine;

// A CPU player: while the selection is open and it has not picked yet, it waits a moment, puts its cursor on a fuse
// still free and picks it.
public class CanonrusoCPUPlayer : MonoBehaviour
{
	public int 						playerIndex 	= 0;
	public bool						canMove			= false;
	
	CanonrusoPlayer					player;
	float							thinkTime;
	
	void Start ()
	{
		player 		= GetComponent("CanonrusoPlayer") as CanonrusoPlayer;
		thinkTime	= Random.Range(1f, 3f);
	}
	
	void Update ()
	{
		CanonrusoGame game = CanonrusoGame.current;
		if (Time.deltaTime <= 0 || !canMove || !game.selection.AllowSelection || game.selection.selected[playerIndex] != null)
		{
			return;
		}
		thinkTime -= Time.deltaTime;
		if (thinkTime > 0)
		{
			return;
		}
		thinkTime = Random.Range(1f, 3f);
		
		int free = 0;
		for (int i = 0; i < game.fusesState.Length; i++)
		{
			if (game.fusesState[i]) free++;
		}
		int pick = Random.Range(0, free);
		for (int i = 0; i < game.fusesState.Length; i++)
		{
			if (game.fusesState[i] && pick-- == 0)
			{
				Vector2 cursor = new Vector2(game.Fuses2D[i].x, Screen.height - game.Fuses2D[i].y);
				game.remoteControl.SetCurrentPosition(playerIndex, cursor);
				player.AttemptSelectFuse(cursor);
				return;
			}
		}
	}
}
