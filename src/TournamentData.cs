using UnityEngine;

[System.Serializable]
public class TournamentData{

	public int tournamentBonus = -1; //Tournament bonus if there is one

	public TournamentData(){

	}

}
