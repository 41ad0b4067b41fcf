using UnityEngine;

// A fuse: taken by the first player who picks it in a round, burnt for good once its round is over.
public class CanonrusoFuseButton : MonoBehaviour
{
	public bool						Available		= true;
	
	void AttemptSelect(uint playerIndex)
	{
		if (Available)
		{
			CanonrusoGame.current.selection.Select((int)playerIndex, this);
		}
	}
}
