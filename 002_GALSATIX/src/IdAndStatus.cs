/// <summary>
/// A cup match id with its state, as the server's cup reply lists them.
/// </summary>
public struct IdAndStatus
{
    public int Id;
    public int Status;
}
