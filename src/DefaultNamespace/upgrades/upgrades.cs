// Named by a `using` line in Tile.cs.
namespace DefaultNamespace.upgrades
{
}
