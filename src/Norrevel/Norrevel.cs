// Named by a `using` line in PlayerMovement.cs and PlayerCommands.cs.
namespace Norrevel
{
}
