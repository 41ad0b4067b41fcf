/*
 * Wraps a persistent TournamentData and adds weighted random choice of the next game category.
 * Start creates the data and keeps the object across scene loads, so the other methods need Start
 * to have run first. NewTournament must also run before LoadNextGame, because it builds the
 * cumulative range table that LoadNextGame reads. Most of the other methods pass straight through
 * to TournamentData.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Tournament/Tournament Manager")]

public class TournamentManager : MonoBehaviour {
	
	private TournamentData currentTournament = null;
	public bool startedTournament = false;
	/// <summary>
	/// These are the category weights as percentages, summing to 100.
	/// </summary>
	private float[] porcentOfGamesSelected;
	/// <summary>
	/// These are the running totals of the weights, used as upper bounds when drawing a category.
	/// </summary>
	private float[] rangeOfGamesSelected; 
	private string[] lastResults;
	
	public byte[] playersPosition = new byte[4];
	private byte minigamePlayer = 0;
	
	public int startingGame = 1;
	public bool secondFinalRanking = false;
	
	// Use this for initialization
	void Start () {
		currentTournament = new TournamentData();
		Application.DontDestroyOnLoad(this);
	}
	
	public void LoadTournament (byte tournamentId) {
		// Resets the data with tournament type 0, whatever id is passed.
		currentTournament.StartTournamentData(0);
	}
	
	/// <summary>
	/// Builds running sums. The weights 26, 23, 20, 17, 14 become 26, 49, 69, 86, 100.
	/// </summary>
	private float[] GetRangeOfGames(float[] porcents){
		float[] temp = new float[porcents.Length];
		float acum = 0.0f;
		for(int i=0; i<porcents.Length; i++){
			acum += porcents[i];
			temp[i] = acum;
		}
		return temp;
	}
	
	public void NewTournament (byte type) {
		currentTournament.StartTournamentData(type);
		porcentOfGamesSelected = new float[]{26.0f, 23.0f, 20.0f, 17.0f, 14.0f};
		rangeOfGamesSelected = GetRangeOfGames(porcentOfGamesSelected);
		startedTournament = false;
		currentTournament.ResetRounds();
	}
	
	/// <summary>
	/// Draws a value in 0 to 100 and picks the first band it falls in. For example, 55 lies between
	/// 49 and 69 and gives category 2. The result holds the category and the zero-based game that
	/// TournamentData draws from that category's list.
	/// </summary>
	public byte[] LoadNextGame () { // coin flip before, determining the type of minigame
		int randomGames = 0;
		float prob = Random.RandomRange(0.0f, 100.0f);
		if(prob < rangeOfGamesSelected[0]){
			randomGames = 0;
		} else if(prob > rangeOfGamesSelected[0] && prob < rangeOfGamesSelected[1]){
			randomGames = 1;
		} else if(prob > rangeOfGamesSelected[1] && prob < rangeOfGamesSelected[2]){
			randomGames = 2;
		} else if(prob > rangeOfGamesSelected[2] && prob < rangeOfGamesSelected[3]){
			randomGames = 3;
		} else if(prob > rangeOfGamesSelected[3]){
			randomGames = 4;
		}
		
		return new byte[]{(byte)randomGames, currentTournament.NextGame((GamesCategory)randomGames)};
	}
	
	public byte CurrentGame () {
		return currentTournament.CurrentGame;
	}
	
	/****************
	* Checks if the number of games played equals the number of games on the tournament
	*****************/
	public bool FinishTournament () {
		// CurrentGame counts games drawn, so this becomes true once that count reaches the type
		// value.
		return (currentTournament.CurrentGame >= currentTournament.TournamentType);
	}
	
	public byte[,] RetrieveScores () {
		return currentTournament.GetPlayerScores();
	}
	
	/// <summary>
	/// Each entry is one player's medal type, 0 to 2. Any larger value adds no medal.
	/// </summary>
	public void UpdateScores (byte[] updatedValues) {
		currentTournament.SetPlayersScore(updatedValues);
	}
	
	public void SetPlayer (byte charID, byte player, bool type) {
		currentTournament.SetCharacter(player, charID);
		currentTournament.SetPlayerType(player, type);
	}
	
	public void GetPlayer (byte player) {
		currentTournament.GetPlayerType(player);
	}
	
	// this sets the actual position of the race, for the minigame RACE
	public void UpdatePlayerPlaces (byte newPosition, byte player) {		
		currentTournament.SetPlayerPlaces(player, newPosition);
	}
	
	// thiis is used for the final ranking
	public void UpdatePlayerPosition (byte newPosition, byte player) {
		currentTournament.SetPlayerPosition(player, newPosition);
	}
	
	/// <summary>
	/// This only increments the round counter inside the tournament data.
	/// </summary>
	public void UpdateRounds () { // Call this after GotoTournament, DO NOT CALL IF THE TOURNAMENT IS DONE
		currentTournament.SetRoundPlayed();
	}
	
	public void ResetRounds () {
		currentTournament.ResetRounds();
	}
	
	public byte GetRoundsPlayed () {
		return currentTournament.GetRounds();
	}

	public byte[] GetPlayersPosition () {
		return currentTournament.GetPlayerPosition();
	}
	
	public byte[] GetPlayersPlaces () {
		return currentTournament.GetPlayerPlaces();
	}
	
	public byte CurrentPlayer () {
		return currentTournament.CurrentPlayer;
	}
	
	public void SetInitialPlayer (byte initialPlayer) {
		currentTournament.CurrentPlayer = initialPlayer;
	}
	
	public void NextPlayer () {
		// Any value assigned to NextPlayer advances the seat, wrapping from 3 back to 0.
		currentTournament.NextPlayer = 0;
	}
	
	public string[] GetLastResult () {
		return lastResults;
	}
	
	public void SetResult (string[] newResult) {
		lastResults = newResult;
	}
	
	public TournamentData GetCurrentTournament () {
		return currentTournament;
	}
	
	public void PlayerGetMedal (byte playerNumber, byte medalType) {
		currentTournament.GrantMedal(playerNumber, medalType);
	}
	
	public void PlayerLoseMedal (byte playerNumber, byte medalType) {
		currentTournament.TakeMedal(playerNumber, medalType);
	}
	
	/// <summary>
	/// Replaces the whole score table with the given array rather than adding to it.
	/// </summary>
	public void UpdateScores (byte[,] newScores) {
		currentTournament.UpdateScores(newScores);
	}
	
	public byte MinigamePlayer {
		get { return minigamePlayer; }
		set { minigamePlayer = value; }
	}
	
	public byte[] GetToys () {
		return currentTournament.PlayersToys;
	}
	
	public void SetToys (byte[] newValues) {
		currentTournament.PlayersToys = newValues;
	}
	
	/// <summary>
	/// Only medal type 0 is checked.
	/// </summary>
	public bool DoPlayerHasMedal (byte player) {
		return currentTournament.PlayerHasMedal(player);
	}
}
