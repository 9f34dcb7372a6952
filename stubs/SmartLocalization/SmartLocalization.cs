// Stand-in for SmartLocalization: only its namespace is imported (GCConfig), so it holds one empty type.
namespace SmartLocalization
{
	internal static class LanguageNamespace
	{
	}
}
