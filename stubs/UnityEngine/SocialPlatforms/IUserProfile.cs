// Stand-in for Unity's IUserProfile (engine not available here): a player of a social platform.
namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// A player known to a social platform.
	/// </summary>
	public interface IUserProfile
	{
		string id { get; }
	}
}
