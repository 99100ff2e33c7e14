/// <summary>
/// With an id it names a resource: Asset for currencies (1 gold, 2 gems), Item for materials and
/// other items.
/// </summary>
public enum AssetType
{
    Asset,
    Item
}
