namespace Alsanor.Tracking
{
	/// <summary>
	/// <para>ILifeCycleReceiver class that enables recieving lifecycle events in TrackingService </para>
	/// </summary>
	
	public interface ILifeCycleReceiver
	{
		/// <summary>
		/// <para>Adds the TrackingService to scene as GameObject</para>
		/// </summary>

		void Awake();

		/// <summary>
		/// <para>Sends the Session Start call on start</para>
		/// </summary>

		void Start();

		/// <summary>
		/// <para>Updates the TrackingService every frame</para>
		/// </summary>

		void Update(float deltaTime);

		/// <summary>
		/// <para>Handles the Application Lifecycle for pause and resume</para>
		/// </summary>
		void OnApplicationPause( bool paused);
	}
}
