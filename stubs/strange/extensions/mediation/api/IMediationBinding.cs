// Stand-in for StrangeIoC's mediation binding interface: a view type bound to its mediator types.
using strange.framework.api;

namespace strange.extensions.mediation.api
{
	/// <summary>
	/// A view type (the key) bound to the mediator types added to it when it registers.
	/// </summary>
	public interface IMediationBinding : IBinding
	{
		IMediationBinding To<T>();
		IMediationBinding To(object mediatorType);
	}
}
