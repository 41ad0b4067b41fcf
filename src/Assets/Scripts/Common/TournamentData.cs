using System.Runtime.InteropServices;
using UnityEngine;

[StructLayout(LayoutKind.Sequential)]
public class TournamentData {
	private byte tournamentType = 0; // Type of tournament. Partido, etc.
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	private bool[] playersType = new bool[4]; // true if it is human, false if it is PC
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	private char[] playersInitials = new char[4]; // each player's initials represented in numbers (0 for A, up to 31 for Z)
	// Bit 0 is unused, 5 bits per char, 
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	private byte[] characters = new byte[4]; // Contains the desired character. CHECK ENUM
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=30)]
	private byte[] skillList = new byte[6]; // A value of 0 indicates that minigame is not yet player, a number indicates which minigame (check ENUMS)
	private byte[] habilityList = new byte[6];
	private byte[] frenzyList = new byte[6];
	private byte[] chagenlleList = new byte[6];
	private byte[] aimList = new byte[6];
	
	private byte currentMinigame = 0; // Con este dato, se puede saber si la final ha sido jugada (>= tournamentType)
	
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	private byte[,] playersScore = new byte[4,3]; //[0..3] cada player [0..2] cada tipo de medalla de varios juegos (Gold, silver, bronze)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	private byte[] playersPosition = new byte[4];
	private byte[] playersPlaces = new byte[4];
	
	private byte round;
	
	// AL INICIO
	// Creas el objeto TournamentData
	// Llamas a StartTournamentData
	// LLamas a cada uno de los setters y llenas los datos
	
	private byte currentPlayer; // This indicates who will play next
	private byte[] playersToys = new byte[4];
	
	public TournamentData () {
		StartTournamentData(0);
	}
	
	/// <summary>
	/// Resets per-tournament state. Each list holds minigames 1 to 6, and 0 marks one already
	/// drawn. round is not cleared here; ResetRounds does that.
	/// </summary>
	public void StartTournamentData (byte type) {
		tournamentType = type;
		playersType = new bool[4];
		playersInitials = new char[4];
		characters = new byte[4];
		skillList = new byte[]{1,2,3,4,5,6};
		habilityList = new byte[]{1,2,3,4,5,6};
		frenzyList = new byte[]{1,2,3,4,5,6};
		chagenlleList = new byte[]{1,2,3,4,5,6};
		aimList = new byte[]{1,2,3,4,5,6};
		currentMinigame = 0;
		playersScore = new byte[4,3];
		playersPosition = new byte[4];
		playersPlaces = new byte[4];
		playersToys = new byte[4];
		currentPlayer = 0;
	}
	
	public byte TournamentType {
		get {
			return tournamentType;
		}
		set {
			tournamentType = value;
		}
	}
	
	// Human player will be true. false when computer
	public void SetPlayerType (byte playerNumbr, bool type) {
		playersType[playerNumbr] = type;
	}
	
	// Human player will be true. false when computer
	public bool GetPlayerType (byte playerNumber) {
		return playersType[playerNumber];
	}
	
	public void SetCharacter (byte playerNumber, byte characterNumber) {
		characters[playerNumber] = characterNumber;
	}
	
	public byte CurrentPlayer {
		set {
			currentPlayer = value;
		}
		get {
			return currentPlayer;
		}
	}
	
	/// <summary>
	/// The assigned value is ignored. Setting this advances currentPlayer and wraps from 3 to 0.
	/// </summary>
	public byte NextPlayer {
		set {
			if(currentPlayer + 1 == 4) {
				currentPlayer = 0;
			} else {
				currentPlayer += 1;
			}
		}
	}
	
	
	// Subset: habilidad, destreza, locura, desafio, punteria. Luego se devuelve el valor del resultado
	public byte NextGame (GamesCategory subSet) {
		byte[] list = new byte[0];
		byte result = 0;
		float prob = Random.value; // creates a value from 0-1 randomly
		
		switch (subSet) {
		case GamesCategory.Hability:
			list = habilityList;
			break;
		case GamesCategory.Skill:
			list = skillList;
			break;
		case GamesCategory.Frenzy:
			list = frenzyList;
			break;
		case GamesCategory.Challege:
			list = chagenlleList;
			break;
		case GamesCategory.Aim:
			list = aimList;
			break;
		default:
			break;
		}
		
		// Starts at a random slot and walks forward, wrapping, to the next undrawn entry. With six
		// entries, prob 0.6 gives key 3.
		int key = Mathf.RoundToInt((list.Length - 1) * prob);
		int loops = list.Length;
		while (list[key] == 0) {
			key = key == list.Length - 1 ? 0 : key + 1;
			loops--;
			// When every entry has been drawn, a random minigame from 1 to 6 is returned and the
			// list stays exhausted.
			if(loops <= 0){
				key = Random.Range(0, list.Length);
				currentMinigame++;
				if(result == 0){
					result = (byte)Random.Range(1, 7);
				}
				return (byte)(result-1);
			}
		}
		result = list[key];
		// Marks the entry as drawn so later calls skip it.
		list[key] = 0;
		// Counts every draw across all categories. FinishTournament compares this count with the
		// type.
		currentMinigame++;
		if(result == 0){
			result = (byte)Random.Range(1, 7);
		}
		// Returns 0 to 5, which is the stored 1 to 6 minus one.
		return (byte)(result-1);
	}
	
	public byte CurrentGame {
		get {
			return currentMinigame;
		}
	}
	
	public void SetPlayersScore (byte[] newScores) {
		// Entry i gives player i's medal type, 0 to 2. Values of 3 or more add nothing. There can
		// be at most four entries.
		for(byte i=0; i<newScores.Length; i++){
			if(newScores[i] < 3){
				playersScore[i, newScores[i]]+=1; //(playerNumber, type of medal)
			}
		}
	}
	
	public byte[,] GetPlayerScores () {
		// Returns the live array, so caller changes alter the tournament.
		return playersScore;
	}
	
	public void UpdateScores (byte[,] updatedScores) {
		// Stores the caller's array itself rather than a copy.
		playersScore = updatedScores;
	}
	
	// Names follows this order. A = 0 ... Z = 31
	public void SetPlayerInitials (byte[] chars, byte player) {
		// Bit 0 is always set, and letter i occupies bits 1+5i to 5+5i. For example, {1,2,3} gives
		// 1+2+128+6144 = 6275. Each value should be 0 to 31.
		char sett = (char)0x1; // LSB must be '1'
		for (byte i=0; i<chars.Length; i++) {
			sett |= (char)(chars[i] << 1 + i * 5); // Append 5 bits per letter, with 'bit 0' not included
		}
		playersInitials[player] = sett;
	}
	
	// Regresa el array con las 3 iniciales. 
	public byte[] GetPlayerInitials (byte player) {
		byte[] letters = new byte[3];
		for(byte i=0; i<letters.Length; i++){
			// Always reads back three 5-bit letters.
			letters[i] = (byte)(0x1F & (playersInitials[player] >> 1 + i * 5));
		}
		return letters;
	}
	
	public void SetPlayerPosition (byte player, byte newPosition){
		playersPosition[player] = newPosition;
	}
	
	public void SetPlayerPlaces (byte player, byte newPosition){
		playersPlaces[player] = newPosition;
	}
	
	public void SetRoundPlayed () {
		// round is a byte, so it wraps to 0 after 255.
		round++;
	}
	
	public void ResetRounds () {
		round = 0;
	}
	
	public byte GetRounds () {
		return round;
	}
	
	public byte[] GetPlayerPosition () {
		return playersPosition;
	}
	
	public byte[] GetPlayerPlaces () {
		return playersPlaces;
	}
	
	public void TakeMedal (byte playerNumber, byte medalType) {
		// Never drops below zero. GrantMedal has no cap, so the byte count wraps from 255 to 0.
		if(playersScore[playerNumber, medalType] > 0){
			playersScore[playerNumber, medalType]--;
		}
	}
	
	public void GrantMedal (byte playerNumber, byte medalType) {
		playersScore[playerNumber, medalType]++;
	}
	
	//Boolean will return true, if playerNumber has one medal
	public bool PlayerHasMedal (byte playerNumber) {
		// Only medal column 0 is checked.
		if(playersScore[playerNumber, 0] > 0)
			return true;
		return false;
	}
	
	public byte[] PlayersToys {
		set { playersToys = value; }
		get { return playersToys; }
	}
}
