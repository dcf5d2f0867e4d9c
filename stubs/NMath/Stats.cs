// Stands in for the CenterSpace NMath namespace CenterSpace.NMath.Stats. The program imports the
// namespace but uses nothing from it; C# needs a type in it for the import to compile.
namespace CenterSpace.NMath.Stats
{
	internal static class NamespaceAnchor
	{
	}
}
