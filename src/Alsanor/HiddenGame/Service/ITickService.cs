/*
 * Exposes a signal, dispatched with a float value, for frame updates.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Service
{
	public interface ITickService
	{
		Signal<float> FrameUpdateSignal { get; }
	}
}
