using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views;
using Start;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// Each scene built as its scene file builds it, on top of the running game.
	/// </summary>
	public class SceneContextsTests
	{
		/// <summary>
		/// Every view that a scene's context binds is woken under the scene's context view, as
		/// Unity wakes it (its mediators are created and injected then; a view whose Awake needs
		/// its scene's parts registers on Start), and every command bound there is checked against
		/// its signal's payload and the context's bindings. Views whose scene parts are missing
		/// throw other exceptions, which are not what this counts.
		/// </summary>
		[Fact]
		public void EachSceneWakesItsViewsAndRunsItsCommandsWithEveryInjectionBound()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var failures = new List<string>();
				Type[] viewTypes = typeof(HiddenBaseContext).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
				Application.RegisterLogCallback((message, trace, type) =>
				{
					if (message.StartsWith("InjectionException"))
					{
						failures.Add(message);
					}
				});
				foreach (MainView scene in Enum.GetValues(typeof(MainView)))
				{
					Type contextType = Host.ContextFor(scene.ToString());
					if (contextType == null || contextType == typeof(HiddenRootContext))
					{
						continue;
					}
					Host.BuildScene(scene.ToString());
					GameObject root = GameObject.Find(scene.ToString());
					var context = (HiddenBaseContext)root.GetComponent<ContextView>().context;
					foreach (Type viewType in viewTypes.Where(t => context.mediationBinder.GetBinding(t) != null))
					{
						var view = new GameObject(viewType.Name);
						view.transform.SetParent(root.transform);
						view.AddComponent(viewType);
					}

					var commands = (IDictionary)typeof(SignalCommandBinder).GetField("bindings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context.commandBinder);
					foreach (DictionaryEntry binding in commands)
					{
						List<Type> payload = ((BaseSignal)binding.Key).GetTypes();
						foreach (Type command in (object[])((CommandBinding)binding.Value).value)
						{
							foreach (PropertyInfo property in command.GetProperties(BindingFlags.Public | BindingFlags.Instance))
							{
								var inject = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
								if (inject != null && !(inject.name == null && payload.Any(t => property.PropertyType.IsAssignableFrom(t)))
									&& context.injectionBinder.GetBinding(property.PropertyType, inject.name) == null)
								{
									failures.Add(scene + ": no binding for " + property.PropertyType.Name + ", injected into " + command.Name);
								}
							}
						}
					}
				}
				EngineHost.Frame();
				Application.RegisterLogCallback(null);
				Assert.True(failures.Count == 0, string.Join("\n", failures));
			}
		}

		private static void SetField(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
		}

		private static GameObject Child(GameObject parent, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			return child;
		}

		/// <summary>
		/// The trailer's cutscene scene with its view built as the scene file builds it (the skip
		/// button, the video player and its Android player, set before Awake): the movie ends and
		/// the view's mediator closes the scene, back to the main menu.
		/// </summary>
		[Fact]
		public void TheCutsceneViewClosesItsSceneWhenItsMovieEnds()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Get<ShowTrailerSignal>().Dispatch();
				Assert.True(game.RunUntilStarted(MainView.Cutscene, 300));

				GameObject go = Child(game.CurrentView.ContextViewGO, "CutsceneView");
				go.SetActive(false);
				var view = go.AddComponent<CutsceneView>();
				SetField(view, "buttonSkip", Child(go, "ButtonSkip").AddComponent<Button>());
				SetField(view, "iosBackground", Child(go, "IosBackground"));
				GameObject playerGo = Child(go, "VideoPlayer");
				var player = playerGo.AddComponent<HiddenVideoPlayer>();
				SetField(player, "_androidPlayer", Child(Child(playerGo, "Android"), "Player").AddComponent<MediaPlayerCtrl>());
				SetField(player, "_labelText", Child(playerGo, "Subtitle").AddComponent<Text>());
				SetField(view, "VideoPlayer", player);
				go.SetActive(true);

				Assert.True(game.RunUntil(() => game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.ContextViewGO.activeSelf, 300));
			}
		}
	}
}
