using UnityEngine;

// Where the players hold the rope: the alone player at one end, the team at the other
public class JalalacuerdaSeats : MonoBehaviour {
	
	public Transform aloneSeat;
	public Transform[] seats;
	
	public void  SetAlonePlayer ( JalalacuerdaPlayer player  ){
		Seat(player, aloneSeat);
	}
	
	public void  SetPlayerInSeat ( JalalacuerdaPlayer player, int seat  ){
		Seat(player, seats[seat]);
	}
	
	void  Seat ( JalalacuerdaPlayer player, Transform seat  ){
		player.transform.position = seat.position;
		player.transform.parent = seat;
	}
}
