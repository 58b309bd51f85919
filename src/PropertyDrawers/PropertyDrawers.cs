// Named by a `using` line in Planet.cs.
namespace PropertyDrawers
{
}
