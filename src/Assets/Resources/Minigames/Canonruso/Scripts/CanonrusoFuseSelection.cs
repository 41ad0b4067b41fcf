using UnityEngine;
using System.Collections;

// The fuses picked in a round, one a player; one fuse of the eight (fuseToCanon) fires the cannon.
// Once every player has picked, the picked fuses burn; the player whose fuse is the cannon's wins, else another round.
public class CanonrusoFuseSelection : MonoBehaviour
{
	public bool						AllowSelection	= false;
	public int						fuseToCanon		= -1;
	public CanonrusoFuseButton[]	selected		= new CanonrusoFuseButton[4];
	
	CanonrusoGame					game;
	
	void Awake ()
	{
		game = GetComponent("CanonrusoGame") as CanonrusoGame;
	}
	
	void Start ()
	{
		if (fuseToCanon < 0)
		{
			fuseToCanon = Random.Range(0, game.fusesButtonState.Length);
		}
	}
	
	public RaycastHit CheckRaycastCollision(uint player, Vector2 screenPos)
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPos.x, Screen.height - screenPos.y, 0));
		Physics.Raycast(ray, out hit, 1000f);
		return hit;
	}
	
	public void Select(int player, CanonrusoFuseButton fuse)
	{
		if (!AllowSelection || selected[player] != null)
		{
			return;
		}
		selected[player]	= fuse;
		fuse.Available		= false;
		
		for (int i = 0; i < selected.Length; i++)
		{
			if (selected[i] == null)
			{
				return;
			}
		}
		game.BeginBurningPhase();
	}
	
	public void BurnSelectedFuses(float duration)
	{
		StartCoroutine(DoBurn(duration));
	}
	
	IEnumerator DoBurn(float duration)
	{
		yield return new WaitForSeconds(duration);
		for (int i = 0; i < selected.Length; i++)
		{
			if (selected[i] == game.fusesButtonState[fuseToCanon])
			{
				game.winnerPlayer = i;
			}
		}
	}
	
	// The fuses burnt in the last round cannot be hit again.
	public void DisableCurrentSelection()
	{
		for (int i = 0; i < selected.Length; i++)
		{
			if (selected[i] != null)
			{
				selected[i].collider.enabled = false;
			}
		}
	}
	
	public void ClearSelection()
	{
		for (int i = 0; i < selected.Length; i++)
		{
			selected[i] = null;
		}
	}
}
