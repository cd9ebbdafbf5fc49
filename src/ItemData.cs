/*
 * Serializable record of one shop item: its texts, sprite, owning game id, price type and purchase
 * and active flags.
 */
using UnityEngine;


[System.Serializable]
public class ItemData{

	public int itemId = -1;
	public string itemName = "ItemEmptyName";
	public string itemDescription = "ItemEmptyDescription";
	public string itemUnlockingDescription = "ItemUnlockingHighScore";
	public Sprite itemSprite;

	public int itemGameId = -1;
	public PriceType priceType;

	public bool itemPurchased = false;
	public bool itemActive = false;

	public ItemData(){

	}

}
