// Stand-in for the Flurry plug-in: the scripts only import its namespace. A namespace shows in a
// referenced assembly only when it holds a type, hence the one empty internal class.
namespace FlurryPlugin
{
	internal static class Empty
	{
	}
}
