using System;


namespace strange.framework.api
{
	/// <summary>
	/// An interface defining how to provide a class with instances
	/// </summary>
	public interface IInstanceProvider
	{
		/// <summary>
		/// Gets an instance of a class obtained from the key provided.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		T GetInstance<T>();
		
		/// <summary>
		/// Get the instance if the argument is an actual type, otherwise use GetInstance<T>.
		/// </summary>
		/// <param name="key">The System.Type that serves as key</param>
		object GetInstance(Type key);
	}
	
}
