// Stand-in for Unity's AsyncOperation (engine not available here): a background operation a coroutine can wait for.
namespace UnityEngine
{
	/// <summary>
	/// A background operation; yielded from a coroutine it waits until <see cref="isDone"/>.
	/// Loads of resources and bundles are done at once here; level loads take a frame or two.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		private bool _allowSceneActivation = true;

		internal AsyncOperation(bool done)
		{
			isDone = done;
			progress = done ? 1f : 0f;
		}

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		/// <summary>
		/// For level loads: while false the load stops at progress 0.9 without activating.
		/// </summary>
		public bool allowSceneActivation
		{
			get { return _allowSceneActivation; }
			set { _allowSceneActivation = value; }
		}

		/// <summary>
		/// Advances the operation once per frame (after the deferred destroys).
		/// </summary>
		internal virtual void Step()
		{
		}
	}

	/// <summary>
	/// Application.LoadLevel(Additive)Async: loaded after one frame (progress 0.9), activated
	/// through EngineHost.SceneBuilder at the end of a later frame once allowed.
	/// </summary>
	internal sealed class LevelLoadOperation : AsyncOperation
	{
		private readonly string _levelName;
		private readonly bool _additive;
		private int _frames;

		public LevelLoadOperation(string levelName, bool additive) : base(false)
		{
			_levelName = levelName;
			_additive = additive;
			EngineHost.AddOperation(this);
		}

		internal override void Step()
		{
			_frames++;
			if (_frames == 1)
			{
				progress = 0.9f;
				return;
			}
			if (allowSceneActivation)
			{
				EngineHost.ActivateLevel(_levelName, _additive);
				progress = 1f;
				isDone = true;
			}
		}
	}
}
