/*
 * Serializable record of one game's icons, identifiers, texts, bonus base value and tutorial
 * messages.
 */
using UnityEngine;


[System.Serializable]
public class GameData{

	//Games personal data
	public Sprite gameIcon;
	public Sprite gameShopIcon;

	//Id of the game
	public int gameId  = -1;
	public string gameName = "empty";
	public string gameIntroduction = "emptyGameIntroduction";
	public int LevelId = -1;
	public int bonusBaseValue = -1;

	public TutorialMessage[] tutorialMessages;

	public GameData(){

	}


}
