// Named by a `using` line in GlobalValues.2.cs.
namespace Systems.general.upgrades
{
}
