/// <summary>
/// Parameters of an item forge step (strengthen, advance, sophistication...), handed through
/// GameBagManagerControl to the item's IItemForge logic, which casts them to its own kind.
/// </summary>
public interface ForgeParamInterface
{
}
