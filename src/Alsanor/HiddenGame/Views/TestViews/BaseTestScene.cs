using System;
using System.Collections.Generic;
using UnityEngine;
using DesignByContract;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using strange.framework.api;
using strange.framework.impl;
using Alsanor.Services;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Setup;
using Debug = UnityEngine.Debug;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Constants;
using System.Linq;

namespace Alsanor.HiddenGame.Views.TestViews
{
	/// <summary>
	/// Base for test scenes. It only runs when no context exists yet, prepares the saved player,
	/// and hands setup and start to subclasses.
	/// </summary>
	public abstract class BaseTestScene : MonoBehaviour
	{
		[SerializeField]
		protected string _episodeId = "oberon_part1";

		ContextView _contextView;

		public bool IsRunning {get; set;}

		ContextView ContextView
		{
			get
			{
				if(_contextView == null)
				{
					Transform parent = transform;
					// Walks up until a ContextView is found or the root is reached; the result is
					// null if none has one.
					while (parent.parent != null && parent.GetComponent<ContextView>() == null)
					{
						parent = parent.parent;
					}
					
					_contextView = parent.GetComponent<ContextView>();
				}
				return _contextView;
			}
		}

		MainView MainViewOfScene
		{
			get { return ((HiddenBaseContext) ContextView.context).MainView;}
		}

		protected ICrossContextInjectionBinder InjectionBinderOfFirstContext
		{
			get { return ((MVCSContext) Context.firstContext).injectionBinder; }
		}

		ICommandBinder CommandBinderOfFirstContext
		{
			get { return ((MVCSContext) Context.firstContext).commandBinder; }
		}

		HiddenBaseContext FirstContext
		{
			get { return (HiddenBaseContext) Context.firstContext; }
		}

		protected ContextStartedSignal ContextStartedSignal
		{
			get { return InjectionBinderOfFirstContext.GetInstance<ContextStartedSignal>(); }
		}

		protected Player Player
		{
			get { return InjectionBinderOfFirstContext.GetInstance<Player>(); }
		}

		#region MonoBehaviour

		void Awake()
		{
			// The test only runs when this scene was opened on its own; otherwise the component
			// removes itself.
			if (Context.firstContext == null)
			{
				IsRunning = true;
				SetCurrentEpisodeIdInPlayer();
			}
			else
			{
				// Removes only this component, not its GameObject.
				Destroy(this);
			}
		}

		void SetCurrentEpisodeIdInPlayer()
		{
			// The player is saved before any context starts, so the load picks up the episode id.
			SBS.Init(SbsConstants.SBS_ENVIRONMENT_ID);
			var playerStorage = new SbsStorageService();
			
			// A fresh Player is used when nothing is saved. Saving only happens when the episode
			// id differs.
			var player = playerStorage.LoadPlayer() ?? new Player();
			if (player.CurrentEpisodeId != _episodeId)
			{
				var isEpisodeAlreadyUnlocked = player.AllEpisodeIds.Contains(_episodeId);
				
				player.CurrentEpisodeId = _episodeId;

				// if the episode wasnt unlocked remove it before the episode is loaded otherwise the test would have no effect
				// because episodes can only be in AllEpisodeIds if they have been loaded once
				if (!isEpisodeAlreadyUnlocked)
				{ 
					player.AllEpisodeIds.Remove(_episodeId);
				}
				
				playerStorage.SavePlayer(player);
			}
		}

		/// <summary>
		/// Two contexts report starting. The first context runs SetupScene and then activates this
		/// scene's context view; this scene's own context runs StartScene and removes the listener.
		/// </summary>
		void HandleContextStarted(HiddenBaseContext context)
		{
			if (context.MainView == ((HiddenBaseContext) Context.firstContext).MainView)
			{
				SetupScene();
				// Activated after SetupScene, so the scene's context starts from the changed
				// state.
				ContextView.gameObject.SetActive(true);
			}
			else if (context.MainView == MainViewOfScene)
			{
				StartScene();
				ContextStartedSignal.RemoveListener(HandleContextStarted);
			}
		}

		#endregion

		/// <summary> 
		/// Method where all important game objects (i.g. player) need to be changed according to the configuration the test context should have
		/// </summary>
		public abstract void SetupScene();
	
		/// <summary>
		/// Override to load everything needed 4: i.g. saved data and an episode
		/// </summary>
		public virtual void LoadEpisode()
		{
			// Binds the testing signal to a single sequenced command; the dispatch carries the
			// episode id.
			FirstContext.GetOrCreateCommandBinding<LoadEpisodeForTestingSignal>().To<TriggerSequenceFinishedCommand>().InSequence();
			InjectionBinderOfFirstContext.GetInstance<LoadEpisodeForTestingSignal>().Dispatch(_episodeId);
		}

		public virtual void StartScene()
		{}
		/// <summary>
		/// Dispatches a signal for a signal binding which has more commands in its sequence. The commands are removed to test the signal without triggering the first command.
		/// </summary>
		/// <param name="removeInitialCommandsAmount">how many of the first commands you want to remove </param>
		protected void DispatchSignalForCommandSequenceWithoutInitialCommands<S>(int removeInitialCommandsAmount) where S : Signal
		{
			RemoveCommandsOfCommandBindingForSignal<S>(removeInitialCommandsAmount);
			InjectionBinderOfFirstContext.GetInstance<S>().Dispatch();
		}

		protected void DispatchSignalForCommandSequenceWithoutInitialCommands<S,V>(V dispatchValue, int removeInitialCommandsAmount) where S : Signal<V>
		{
			RemoveCommandsOfCommandBindingForSignal<S>(removeInitialCommandsAmount);
			InjectionBinderOfFirstContext.GetInstance<S>().Dispatch(dispatchValue);
		}

		void RemoveCommandsOfCommandBindingForSignal<S>(int amount) where S : BaseSignal
		{
			// Each pass removes the current first command, so an amount of 3 drops the first three
			// in order. The amount must not exceed the number of bound commands.
			IBinding commandBinding = CommandBinderOfFirstContext.GetBinding(InjectionBinderOfFirstContext.GetInstance<S>());
			for (int i = 0; i < amount; i++)
			{
				var command = (object[])commandBinding.value;
				commandBinding.RemoveValue(command[0]);
			}			
		}
	}
}
