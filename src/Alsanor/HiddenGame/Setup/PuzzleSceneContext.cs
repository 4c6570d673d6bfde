/*
 * Sets up the contexts of the puzzle scenes. The generic base chains TInitCommand and
 * PuzzlePlayMusicCommand to the first StartSignal. It maps StartPuzzleSignal and EndPuzzleSignal
 * to their commands on every dispatch. It shares one PuzzleGameModel and one instance of each of
 * five signals through the context's injector, and it mediates both the scene's own view and the
 * shared puzzle HUD. Each subclass fixes the init command, view and mediator by type arguments and
 * names its MainView, and the rotating tiles scene also binds a tile rotation command.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Puzzles;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views.Puzzle;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	/// <summary>
	/// Base of the puzzle scenes' contexts: on start the scene's init command, then the puzzle
	/// music, once; the puzzle starts and ends by its signals; one PuzzleGameModel per scene.
	/// </summary>
	public abstract class PuzzleSceneContext<TInitCommand, TView, TMediator> : HiddenBaseContext
		where TView : View where TMediator : Mediator
	{
		public PuzzleSceneContext() {}
		public PuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override bool FadeInOnStart { get { return true; } }
		public override bool FadeOutOnExit { get { return true; } }

		protected override void BootstrapCommands()
		{
			// InSequence makes the music command start only after the init command completes (a
			// retained command completes when it is released). Once drops the binding after that
			// first run, so a later StartSignal in this context runs neither command.
			commandBinder.Bind<StartSignal>().To<TInitCommand>().To<PuzzlePlayMusicCommand>().InSequence().Once();
			// Neither of these bindings uses Once, so each dispatch runs a fresh command and a
			// puzzle can be started and ended more than once in the same scene.
			commandBinder.Bind<StartPuzzleSignal>().To<StartPuzzleCommand>();
			commandBinder.Bind<EndPuzzleSignal>().To<EndPuzzleGameCommand>();
		}

		protected override void BootstrapModels()
		{
			// ToSingleton hands every injection in this context the same PuzzleGameModel, so the
			// commands and mediators read and write one shared puzzle state.
			injectionBinder.Bind<PuzzleGameModel>().ToSingleton();
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<TView>().To<TMediator>();
			// PuzzleHudMediator is bound for every puzzle scene, next to the scene-specific view
			// and mediator pair.
			mediationBinder.Bind<PuzzleHudView>().To<PuzzleHudMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
			// These signals are bound as singletons and not to commands, so the class that
			// dispatches one and the class that listens to it are injected with the same instance.
			injectionBinder.Bind<SetupPuzzleViewSignal>().ToSingleton();
			injectionBinder.Bind<SetupAssemblePuzzleViewSignal>().ToSingleton();
			injectionBinder.Bind<PuzzlePausedSignal>().ToSingleton();
			injectionBinder.Bind<PuzzleCompletedSignal>().ToSingleton();
			injectionBinder.Bind<PuzzleRotateTileCompletedSignal>().ToSingleton();
		}
	}

	public class RotatingTilesPuzzleSceneContext : PuzzleSceneContext<InitRotatingTilesPuzzleCommand, RotatingTilesPuzzleView, RotatingTilesPuzzleMediator>
	{
		public RotatingTilesPuzzleSceneContext() {}
		public RotatingTilesPuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.RotatingTilesPuzzleScene; } }

		protected override void BootstrapCommands()
		{
			// The base call must stay, or this scene would lose its StartSignal sequence, its
			// start and end bindings and its shared HUD mediation setup.
			base.BootstrapCommands();
			// Each dispatch of PuzzleRotateTileSignal runs a new PuzzleRotateTileCommand, and this
			// binding exists only in the rotating tiles scene.
			commandBinder.Bind<PuzzleRotateTileSignal>().To<PuzzleRotateTileCommand>();
		}
	}

	public class LockPickPuzzleSceneContext : PuzzleSceneContext<InitLockPickPuzzleSceneCommand, LockPickPuzzleView, LockPickPuzzleMediator>
	{
		public LockPickPuzzleSceneContext() {}
		public LockPickPuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.LockPickPuzzleScene; } }
	}

	public class AssemblePuzzleSceneContext : PuzzleSceneContext<InitAssemblePuzzleSceneCommand, AssemblePuzzleView, AssemblePuzzleMediator>
	{
		public AssemblePuzzleSceneContext() {}
		public AssemblePuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.AssemblePuzzleScene; } }
	}

	/// <summary>
	/// The timing puzzle types are written with their namespace paths because those namespaces are
	/// not imported in this file.
	/// </summary>
	public class TimingPuzzleSceneContext : PuzzleSceneContext<Controller.Puzzles.Timing.InitTimingPuzzleSceneCommand, Views.Puzzle.Timing.TimingPuzzleView, Views.Puzzle.Timing.TimingPuzzleMediator>
	{
		public TimingPuzzleSceneContext() {}
		public TimingPuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.TimingPuzzleScene; } }
	}

	public class SwipePuzzleSceneContext : PuzzleSceneContext<InitSwipePuzzleSceneCommand, SwipePuzzleView, SwipePuzzleMediator>
	{
		public SwipePuzzleSceneContext() {}
		public SwipePuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.SwipePuzzleScene; } }
	}

	public class FingerprintsPuzzleSceneContext : PuzzleSceneContext<InitFingerprintsPuzzleCommand, FingerprintsPuzzleView, FingerprintsPuzzleMediator>
	{
		public FingerprintsPuzzleSceneContext() {}
		public FingerprintsPuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.FingerprintsPuzzleScene; } }
	}

	public class TakeFingerprintsPuzzleSceneContext : PuzzleSceneContext<InitTakeFingerprintsPuzzleCommand, TakeFingerprintsPuzzleView, TakeFingerprintsPuzzleMediator>
	{
		public TakeFingerprintsPuzzleSceneContext() {}
		public TakeFingerprintsPuzzleSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.TakeFingerprintsPuzzleScene; } }
	}
}
