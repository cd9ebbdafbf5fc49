/// <summary>
/// A price type with the single value Coins.
/// </summary>
public enum PriceType
{
    Coins
}
