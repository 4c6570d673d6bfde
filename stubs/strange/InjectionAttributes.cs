// Stand-in for StrangeIoC's injection attributes (the framework's source is not part of the project).
// They live in the global namespace because many files use them without any `using strange…`.
using System;

/// <summary>
/// Marks a property (or field) to be filled by the injection binder. With a name, the binding
/// registered under that name is used (for example <c>ContextKeys.CONTEXT</c>).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
	public InjectAttribute()
	{
	}

	public InjectAttribute(object name)
	{
		this.name = name;
	}

	/// <summary>The binding name to look up; null for the unnamed binding of the member's type.</summary>
	public object name { get; set; }
}

/// <summary>
/// Marks a method to be called once all injections into its object are done.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}
