// Named by a `using` line in PlayerCommands.cs.
namespace Norrevel.UI.BuildMenu
{
}
