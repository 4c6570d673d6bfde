// Stand-in for StrangeIoC's binding base: a key with an ordered, editable value list.
using System.Collections.Generic;
using strange.framework.api;

namespace strange.framework.impl
{
	/// <summary>
	/// A key with an ordered list of values. Values are unique unless <see cref="uniqueValues"/>
	/// is turned off.
	/// </summary>
	public class Binding : IBinding
	{
		protected readonly List<object> values = new List<object>();

		public Binding(object key)
		{
			this.key = key;
			uniqueValues = true;
		}

		public object key { get; private set; }

		/// <summary>A copy of the values, in order.</summary>
		public object value
		{
			get { return values.ToArray(); }
		}

		/// <summary>When true (the default), adding a value already present does nothing.</summary>
		public bool uniqueValues { get; set; }

		protected void AddValue(object o)
		{
			if (uniqueValues && values.Contains(o))
			{
				return;
			}
			values.Add(o);
		}

		public IBinding RemoveValue(object o)
		{
			values.Remove(o);
			return this;
		}
	}
}
