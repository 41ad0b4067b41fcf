/*
 * Sets up one player: Start adds a human or CPU controller depending on isHuman, and
 * AttemptSelectFuse raycasts a screen position and sends "AttemptSelect" with the player index to
 * whatever it hits. Update keeps the fire marker on the cursor.
 */
using UnityEngine;

public class CanonrusoPlayer : MonoBehaviour
{
	public int 						playerIndex 	= 0;
	
	CanonrusoFuseSelection			selection;
	
	public CanonrusoGame 			CanonRusoGameState;
	public GameObject				fire;
	public bool						isHuman = true;
	// Use this for initialization
	void Start ()
	{
		selection = CanonrusoGame.current.selection;
		
		
		if (isHuman)
		{
			CanonrusoHumanPlayer hp = gameObject.AddComponent(typeof(CanonrusoHumanPlayer)) as CanonrusoHumanPlayer;
			hp.playerIndex = playerIndex;
			hp.canMove = true;

		}
		else
		{
			CanonrusoCPUPlayer cpu = gameObject.AddComponent(typeof(CanonrusoCPUPlayer)) as CanonrusoCPUPlayer;
			cpu.playerIndex = playerIndex;
			cpu.canMove = true;
		}
	}
	
	public void AttemptSelectFuse(Vector2 position)
	{
		RaycastHit hit = selection.CheckRaycastCollision((uint)playerIndex, position);
		if (hit.transform)
		{
			// DontRequireReceiver lets hits on objects without an AttemptSelect method pass
			// silently.
			hit.transform.SendMessage("AttemptSelect", (uint)playerIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update()
	{
		if(  CanonRusoGameState.hudManager.GetState() == HUDState.Idle && CanonRusoGameState.endIntro && !CanonRusoGameState.burning )
		{
			Vector2 coordinate = CanonRusoGameState.remoteControl.GetCurrentPosition(playerIndex);
			// Projects the cursor 1.8 units in front of the main camera, under the same condition
			// in which CanonrusoGame shows cursors.
			Vector3 worldCoordinates = Camera.main.ScreenToWorldPoint(new Vector3(coordinate.x,coordinate.y,1.8f)); 
			fire.transform.position = worldCoordinates;
		}
	}
	
}
