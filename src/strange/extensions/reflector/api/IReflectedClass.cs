using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.reflector.api
{
	/// <summary>
	/// A wrapper class for all reflected descriptors.
	/// </summary>
	public interface IReflectedClass
	{
		/// <summary>
		/// The class's annotated [Inject] constructor, if any.
		/// </summary>
		ConstructorInfo Constructor { get; set; }

		/// <summary>
		/// Types of the parameters defined in the constructor.
		/// </summary>
		Type[] ConstructorParameters { get; set; }

		/// <summary>
		/// Methods marked with the [PostConstruct] attribute
		/// </summary>
		MethodInfo[] PostConstructors { get; set; }

		/// <summary>
		/// Properties marked with the [Inject] attribute, paired with their types
		/// </summary>
		KeyValuePair<Type, PropertyInfo>[] Setters { get; set; }

		/// <summary>
		/// The names of properties marked with the [Inject] attribute
		/// </summary>
		object[] SetterNames { get; set; }

		/// <summary>
		/// Traditionally reflected classes have 'preGenerated' set to false.
		/// PreGenerated classes have this set true.
		/// The consequence is that PreGenerated classes will not have their values retrieved from
		/// attribute queries.
		/// </summary>
		bool PreGenerated { get; set; }

		/// <summary>
		/// Each lowercase member repeats a PascalCase member above with the same type, and
		/// implementers must supply both.
		/// </summary>
		ConstructorInfo constructor { get; set; }

		Type[] constructorParameters { get; set; }

		MethodInfo[] postConstructors { get; set; }

		KeyValuePair<Type, PropertyInfo>[] setters { get; set; }

		object[] setterNames { get; set; }

		bool preGenerated { get; set; }
	}
}
