/*
 * Spawns a medal, gives it the material for its type, flies and spins it from a start point for
 * one second, then removes it and reports the player's placement to the tournament manager.
 * showMedal only starts the coroutine. Start must have run first, because it looks up the manager
 * through the scene object named "TournamentManager".
 */
using UnityEngine;
using System.Collections;

public class MedalLauncher : MonoBehaviour
{
		//variables
		public GameObject medal;
		public Material bronceMedal;
		public Material silverMedal;
		public Material goldMedal;
		private GameObject medalObject;
		private TournamentManager tournamentManager;
	
		//function that initialized the system
		void Start ()
		{
				GameObject tournamentController = GameObject.Find ("TournamentManager");
				tournamentManager = tournamentController.GetComponent (typeof(TournamentManager)) as TournamentManager;
		}
	
		//launch the medal 
		public void showMedal (MedalType type, Vector3 initialPos, Vector3 finalPosition)
		{
				StartCoroutine (ShowTurnMedal (type, initialPos, finalPosition));
		}
	
		//coroutine to control the medal launch and what happend after this launch
		IEnumerator ShowTurnMedal (MedalType type, Vector3 initialPos, Vector3 finalPosition)
		{
				// finalPosition is an offset from initialPos, e.g. start (0,1,0) and final (0,3,0)
				// give a destination of (0,4,0).
				Vector3 destiny = initialPos + finalPosition;

				byte positionPlayer = 0;
		
				GameObject medalObject = Instantiate (medal, initialPos, Quaternion.identity)as GameObject;
		
				// Gold maps to placement 0, silver to 1 and bronze to 2; any other type keeps the
				// prefab material and placement 0.
				switch (type) {
				case MedalType.bronce:
			medalObject.transform.renderer.material = bronceMedal;
			positionPlayer = 2;
						break;
				case MedalType.silver:
			medalObject.transform.renderer.material = silverMedal;
			positionPlayer = 1;
						break;
				case MedalType.gold:
			medalObject.transform.renderer.material = goldMedal;
			positionPlayer = 0;
						break;
				}
		
				float timer = Time.time;
				float lerpTimer = 0.0f;
				//make the next process during he desired time
				while (lerpTimer < 1.0f) {
						// lerpTimer counts seconds since launch, so the flight lasts one second.
						lerpTimer = Time.timeScale <= 0.0f ? lerpTimer : Time.time - timer;
				
						medalObject.transform.position = Vector3.Lerp (initialPos, destiny, lerpTimer);

						// 720 degrees over that second gives two full turns around Y.
						medalObject.transform.rotation = Quaternion.Euler (0.0f, lerpTimer * 720, 0.0f);
				
						yield return new WaitForSeconds (0.00F);
				}
				float extraTime = 2.4f;
				yield return new WaitForSeconds (extraTime);
		
		Destroy (medalObject);

		// The placement is reported only 2.4 seconds after landing, once the medal is gone.
		tournamentManager.PlayerGetMedal(tournamentManager.MinigamePlayer, positionPlayer);

		}
}
