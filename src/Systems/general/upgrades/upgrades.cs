// Named by a `using` line in GlobalValues.cs.
namespace Systems.general.upgrades
{
}
