namespace Alsanor.HiddenGame.Util.Versioning
{
	/// <summary>
	/// Kinds of network connection.
	/// </summary>
	public static class Reachability
	{
		public enum Status
		{
			NotReachable,
			WIFI,
			Mobile
		}
	}
}
