// Stand-in for Unity's ILocalUser (engine not available here): the player signed in on this device.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// The device's player: whether signed in, and sign-in itself.
	/// </summary>
	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }

		/// <summary>
		/// Signs in; the callback is called once with the result.
		/// </summary>
		void Authenticate(Action<bool> callback);
	}
}
