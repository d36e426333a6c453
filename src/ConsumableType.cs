/// <summary>
/// The kinds of consumable: food or drink.
/// </summary>
public enum ConsumableType
{
    Food,
    Drink
}
