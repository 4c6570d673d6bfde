namespace Alsanor.HiddenGame.Controller.Backgrounds
{
	/// <summary>
	/// Random numbers from the engine's generator, like the game's other random picks.
	/// </summary>
	public static class RandomHelper
	{
		/// <summary>
		/// A random whole number from 0 up to, but not including, maxExclusive.
		/// </summary>
		public static int Next(int maxExclusive)
		{
			return UnityEngine.Random.Range(0, maxExclusive);
		}
	}
}
