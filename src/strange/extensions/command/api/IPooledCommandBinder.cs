using strange.extensions.pool.impl;


namespace strange.extensions.command.api
{
	/// <summary>
	/// Specifies the method to use pools with commands
	/// </summary>
	public interface IPooledCommandBinder
	{
		/// <summary>
		/// Retrieves a command Pool by the command's type.
		/// </summary>
		/// <returns>The pool.</returns>
		/// <typeparam name="T">The 1st type parameter.</typeparam>>
		Pool<T> GetPool<T>();
		
		/// <summary>
		/// Should the CommandBinder use pools to generate and recycle the commands you specify?
		/// </summary>
		/// <value>True if pooling enabled</value>.
		bool usePooling {get;set;}
	}
}
