/// <summary>
/// The id of a bought or active item, saved by PlayerController as a bare number.
/// </summary>
[System.Serializable]
public class ItemPurchased
{
    public int itemId;

    public ItemPurchased(int itemId)
    {
        this.itemId = itemId;
    }
}
