// Named by a `using` line in FadeIn.cs.
namespace ExtensionMethods
{
}
