namespace strange.framework.api
{
	/// <summary>
	/// Constraint type indicates number of permitted results.
	/// </summary>
	public enum BindingConstraintType
	{
		/// <summary>
		/// Only one object will be produced by the binding.
		/// </summary>
		ONE,

		/// <summary>
		/// multiple objects are permitted.
		/// </summary>
		MANY,

		/// <summary>
		/// Use a pre-declared Pool to serve objects.
		/// </summary>
		POOL
	}
}
