// Stand-in for StrangeIoC's Command: one run of a unit of work, with Retain/Release/Fail.
using System;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using UnityEngine;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// A unit of work. The binder makes a new instance for every run, injects it (the signal's
	/// payload first, then the context's injection binder) and calls <see cref="Execute"/>. The
	/// command completes when Execute returns, unless it called <see cref="Retain"/>: then it
	/// completes on <see cref="Release"/>. <see cref="Fail"/> ends it and stops the rest of its
	/// sequence. A command completes or fails once; later calls do nothing.
	/// </summary>
	public abstract class Command
	{
		private bool retained;
		private bool finished;

		/// <summary>Told once when the command completes (false) or fails (true).</summary>
		internal Action<bool> onFinished;

		/// <summary>The injection binder of the context whose binder runs this command.</summary>
		public IInjectionBinder injectionBinder { get; set; }

		/// <summary>The binder that runs this command.</summary>
		public ICommandBinder commandBinder { get; set; }

		/// <summary>The GameObject of that context's ContextView.</summary>
		public GameObject contextView { get; set; }

		/// <summary>The dispatch's payload as <c>object[]</c>, or null for a signal without payload.</summary>
		public object data { get; set; }

		public abstract void Execute();

		/// <summary>Keeps the command running after Execute returns, until Release or Fail.</summary>
		public virtual void Retain()
		{
			if (!finished)
			{
				retained = true;
			}
		}

		/// <summary>Completes a retained command (a sequence then goes on). Does nothing otherwise.</summary>
		public virtual void Release()
		{
			if (!retained || finished)
			{
				return;
			}
			retained = false;
			Finish(false);
		}

		/// <summary>Ends the command as failed; the rest of its sequence does not run.</summary>
		public virtual void Fail()
		{
			if (finished)
			{
				return;
			}
			retained = false;
			Finish(true);
		}

		/// <summary>Executes, then completes the command unless it was retained or already ended.</summary>
		internal void Run()
		{
			Execute();
			if (!retained && !finished)
			{
				Finish(false);
			}
		}

		private void Finish(bool failed)
		{
			finished = true;
			Action<bool> callback = onFinished;
			onFinished = null;
			if (callback != null)
			{
				callback(failed);
			}
		}
	}
}
