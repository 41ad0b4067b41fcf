/*
 * Steps through three frames. The first builds a sample TournamentData with one computer and three
 * human players. The second asks the TournamentManager on the same object to load tournament 0.
 * The third clears execute, after which each frame only repeats the component lookup.
 */
using UnityEngine;

public class TournamentController : MonoBehaviour {
	
	
	
	private bool read = false;
	private bool execute = true;
	private bool load = true;
	
	// Use this for initialization
	void Start () {
		
	
	}
	
	// Update is called once per frame
	void Update () {
		TournamentManager tmanager = null;
		
		// The manager is fetched from this same GameObject on every frame.
		tmanager = base.gameObject.GetComponent(typeof(TournamentManager)) as TournamentManager;

		if(execute){

			if(read == false){
				TournamentData currentTournament = new TournamentData();
				currentTournament.TournamentType = 1;
				
				// false marks a computer player and true a human.
				currentTournament.SetPlayerType(0, false);
				currentTournament.SetPlayerType(1, true);
				currentTournament.SetPlayerType(2, true);
				currentTournament.SetPlayerType(3, true);
				
				// Each three-letter triple is packed into one char per player, five bits per
				// letter.
				currentTournament.SetPlayerInitials(new byte[]{10,10,10}, 0);
				currentTournament.SetPlayerInitials(new byte[]{20,20,20}, 1);
				currentTournament.SetPlayerInitials(new byte[]{15,15,15}, 2);
				currentTournament.SetPlayerInitials(new byte[]{15,15,15}, 3);
				
				currentTournament.SetCharacter(0,1);
				currentTournament.SetCharacter(1,2);
				currentTournament.SetCharacter(2,3);
				currentTournament.SetCharacter(0,4);
				
				read = true;

				} else {
					if(load == true){
						tmanager.LoadTournament(0);
						load = false;
					}
					
					else {
						if(load == false){
						execute = false;

						}
					}
				}
			}
		}

}
