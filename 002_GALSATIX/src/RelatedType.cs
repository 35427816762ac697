/// <summary>
/// What an item is bound to.
/// </summary>
public enum RelatedType
{
    Car = 1,
}
