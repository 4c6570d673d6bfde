// Stand-in for the MiniJSON namespace (plugin not available here): the code only imports it, so only the namespace exists.
namespace MiniJSON
{
	/// <summary>
	/// Keeps the namespace in existence; nothing in it is used. Deliberately not named Json, which
	/// would clash with Alsanor.Services.Core.Data.Json where both are imported.
	/// </summary>
	internal static class MiniJSONNamespace
	{
	}
}
