// Named by a `using` line in LinearMenuController.cs.
namespace Utils
{
}
