/// <summary>
/// Kind of the current ranked match, the Status 0 to 3 of the server's reply.
/// </summary>
public enum ERankedType
{
    Normal = 0,
    Promotion,
    Decline,
    Location,
}
