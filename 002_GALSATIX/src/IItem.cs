/// <summary>
/// Common values of the game's items.
/// </summary>
public static class IItem
{
    /// <summary>
    /// Values of GameItem.OwnerType: the player's own items are kept in the local store, other
    /// players' items (OtherDataModel) are not.
    /// </summary>
    public static class EOwner
    {
        public const int POLAYER = 0;
        public const int OTHER = 1;
    }
}
