using System;

namespace strange.extensions.reflector.api
{
	/// <summary>
	/// Contract for a class that can retrieve reflective descriptors via System.Type
	/// </summary>
	public interface IReflectionBinder
	{
		/// <summary>
		/// Retrieve (or possibly initiate retrieval) of the cached reflection
		/// </summary>
		/// <param name="type">The Type whose reflection is desired.</param>
		/// <returns>A reflection object</returns>
		IReflectedClass Get(Type type);

		/// <summary>
		/// Retrieve (or possibly initiate retrieval) of the cached reflection
		/// </summary>
		/// <returns>A reflection object</returns>
		/// <typeparam name="T">The type parameter.</typeparam>
		IReflectedClass Get<T>();
	}
}
