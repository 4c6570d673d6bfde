/*
 * States a service can be in: idle, waiting for the server, or holding new data.
 */
namespace Alsanor.HiddenGame.Service
{
	public enum ServiceState
	{
		Idle,
		WaitingForServer,
		NewDataAvailable
	}
}
