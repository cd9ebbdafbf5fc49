/*
 * Static store of purchased and active items, played games, earned coins and tournament high
 * score, shared across the whole process.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public static class User{

	public static List<ItemPurchased> ListOfItemsPurchased = new List<ItemPurchased>();
	public static List<ItemPurchased> ListOfItemsActive = new List<ItemPurchased>();

	public static List<GamePlayed> ListOfGamesPlayed = new List<GamePlayed>();

	public static int coinsEarned = 0;
	public static int tournamentHighscore;
}
