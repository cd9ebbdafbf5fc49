using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;


//Minden, ami jtszl van itt, ezek nem szmtanak user fle-nak
public static class SessionData{

	public static GameData currentGame;
	public static PlayerData currentPlayer;

	public static List<PlayerData> ListOfPlayers;

	public static TournamentData tournamenetData;

	public static Guid sessionId = Guid.Empty;

}
