// Stand-in for StrangeIoC's mediation binding: a view type bound to mediator types.
using strange.extensions.mediation.api;
using strange.framework.impl;

namespace strange.extensions.mediation.impl
{
	/// <summary>
	/// A view type bound to the mediator types added to it when it registers.
	/// </summary>
	public class MediationBinding : Binding, IMediationBinding
	{
		public MediationBinding(object key) : base(key)
		{
		}

		public IMediationBinding To<T>()
		{
			return To(typeof(T));
		}

		public IMediationBinding To(object mediatorType)
		{
			AddValue(mediatorType);
			return this;
		}
	}
}
