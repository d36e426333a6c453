/// <summary>
/// The ways a Cookware cooks. A recipe matches only the method it names.
/// </summary>
public enum CookingMethod
{
    Boil,
    Fry
}
