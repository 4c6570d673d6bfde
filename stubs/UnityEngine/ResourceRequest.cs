// Stand-in for Unity's ResourceRequest (engine not available here): the result of Resources.LoadAsync.
namespace UnityEngine
{
	/// <summary>
	/// Result of Resources.LoadAsync, done at once; <see cref="asset"/> is null when missing.
	/// </summary>
	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset) : base(true)
		{
			this.asset = asset;
		}

		public Object asset { get; private set; }
	}
}
