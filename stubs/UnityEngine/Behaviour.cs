// Stand-in for Unity's Behaviour (engine not available here): a component that can be enabled and disabled.
namespace UnityEngine
{
	/// <summary>
	/// A component with an enabled flag; a disabled MonoBehaviour gets no Update and toggling the
	/// flag on an awake object sends OnEnable/OnDisable.
	/// </summary>
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				EngineHost.EnabledChanged(this);
			}
		}

		internal void SetEnabledQuiet(bool value)
		{
			_enabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && !IsDestroyed && gameObject.activeInHierarchy; }
		}
	}
}
