// Host side of the Unity engine stand-in (engine not available here): the player loop, object registry, coroutines, deferred destroys and level loading, driven by the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Plays the engine's part. The start program and the tests register a scene builder and run
	/// frames. One frame: pending Starts, Update, coroutines, LateUpdate, end-of-frame coroutines,
	/// deferred destroys, level loads (activation), then the game time advances by
	/// <see cref="FrameTime"/>. Single-threaded: call it from one thread only.
	/// </summary>
	public static class EngineHost
	{
		private static readonly List<GameObject> Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<Object> PendingDestroys = new List<Object>();
		private static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
		private static readonly Queue<Action> MainThreadActions = new Queue<Action>();
		private static Stopwatch _realTime = Stopwatch.StartNew();

		/// <summary>
		/// Builds a scene by name (creates its objects). Throw for a name you don't know: the load
		/// then logs an error, as Unity does for a level missing from the build.
		/// </summary>
		public static Action<string> SceneBuilder;

		/// <summary>
		/// Game seconds per frame (Time.deltaTime at time scale 1).
		/// </summary>
		public static float FrameTime = 0.1f;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool QuitRequested { get; internal set; }

		internal static float GameTime;
		internal static int FrameCount;
		internal static string LoadedLevelName = string.Empty;

		internal static float RealTime
		{
			get { return (float)_realTime.Elapsed.TotalSeconds; }
		}

		/// <summary>
		/// Runs one frame.
		/// </summary>
		public static void Frame()
		{
			RunMainThreadActions();
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (!behaviour.Started && Runs(behaviour))
				{
					behaviour.Started = true;
					MessageCache.Invoke(behaviour, "Start", null);
				}
			}
			SendToStarted("Update");
			StepCoroutines(false);
			SendToStarted("LateUpdate");
			StepCoroutines(true);
			foreach (Object obj in PendingDestroys.ToArray())
			{
				DestroyNow(obj);
			}
			PendingDestroys.Clear();
			foreach (AsyncOperation operation in Operations.ToArray())
			{
				operation.Step();
				if (operation.isDone)
				{
					Operations.Remove(operation);
				}
			}
			GameTime += Time.deltaTime;
			FrameCount++;
		}

		/// <summary>
		/// Runs <paramref name="n"/> frames, or fewer if the game quits; returns the frames run.
		/// </summary>
		public static int RunFrames(int n)
		{
			int run = 0;
			while (run < n && !QuitRequested)
			{
				Frame();
				run++;
			}
			return run;
		}

		/// <summary>
		/// Runs frames until <paramref name="done"/> holds (checked before each frame), at most
		/// <paramref name="maxFrames"/>; true if it holds.
		/// </summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
				{
					return true;
				}
				Frame();
			}
			return done();
		}

		/// <summary>
		/// Sends OnApplicationPause(paused) to every live behaviour, as when the app goes to the
		/// background and back.
		/// </summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (!behaviour.IsDestroyed && behaviour.Awoken)
				{
					MessageCache.Invoke(behaviour, "OnApplicationPause", paused);
				}
			}
		}

		/// <summary>
		/// Destroys every object and clears the engine's state (time, frames, coroutines, pending
		/// loads and destroys, PlayerPrefs cache, log callbacks, the device's store state,
		/// QuitRequested), as a fresh start of the program. SceneBuilder and FrameTime stay.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if ((object)go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			Objects.Clear();
			Behaviours.Clear();
			Coroutines.Clear();
			PendingDestroys.Clear();
			Operations.Clear();
			lock (MainThreadActions)
			{
				MainThreadActions.Clear();
			}
			GameTime = 0f;
			FrameCount = 0;
			Time.timeScale = 1f;
			_realTime = Stopwatch.StartNew();
			LoadedLevelName = string.Empty;
			QuitRequested = false;
			PlayerPrefs.ClearCache();
			Application.ClearLogCallbacks();
			AndroidStoreBridge.ResetState();
		}

		#region objects

		internal static void Register(GameObject go)
		{
			Objects.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			Objects.Remove(go);
		}

		internal static void Register(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				Behaviours.Add(behaviour);
			}
		}

		internal static List<GameObject> LiveObjects()
		{
			return new List<GameObject>(Objects);
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.IsDestroyed && behaviour.Awoken && behaviour.enabled && behaviour.gameObject.ActiveState;
		}

		private static void SendToStarted(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (behaviour.Started && Runs(behaviour))
				{
					MessageCache.Invoke(behaviour, message, null);
				}
			}
		}

		/// <summary>
		/// Awake (once) and OnEnable for a component of an object active in the hierarchy.
		/// </summary>
		internal static void Wake(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour == null || behaviour.IsDestroyed)
			{
				return;
			}
			if (!behaviour.Awoken)
			{
				behaviour.Awoken = true;
				MessageCache.Invoke(behaviour, "Awake", null);
			}
			if (behaviour.enabled && !behaviour.EnabledState && !behaviour.IsDestroyed && behaviour.gameObject.ActiveState)
			{
				behaviour.EnabledState = true;
				MessageCache.Invoke(behaviour, "OnEnable", null);
			}
		}

		private static void Disable(MonoBehaviour behaviour)
		{
			if (behaviour.EnabledState)
			{
				behaviour.EnabledState = false;
				MessageCache.Invoke(behaviour, "OnDisable", null);
			}
		}

		/// <summary>
		/// Brings the messages of an object and its descendants in line with their activity in the
		/// hierarchy after SetActive, re-parenting or instantiation.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			if (go.IsDestroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			if (active == go.ActiveState)
			{
				return;
			}
			go.ActiveState = active;
			foreach (Component component in go.Components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour == null || behaviour.IsDestroyed)
				{
					continue;
				}
				if (active)
				{
					Wake(behaviour);
				}
				else
				{
					Disable(behaviour);
					StopCoroutines(behaviour);
				}
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour script = behaviour as MonoBehaviour;
			if ((object)script == null || !script.Awoken || script.IsDestroyed || !script.gameObject.ActiveState)
			{
				return;
			}
			if (script.enabled)
			{
				Wake(script);
			}
			else
			{
				Disable(script);
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (!PendingDestroys.Contains(obj))
			{
				PendingDestroys.Add(obj);
			}
		}

		/// <summary>
		/// Destroys at once: OnDisable and OnDestroy, children too; then the object is == null.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				go.transform.AttachTo(null);
				DestroyTree(go);
				return;
			}
			Component component = obj as Component;
			if ((object)component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DestroyComponent(component);
				component.gameObject.Components.Remove(component);
				return;
			}
			obj.IsDestroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component component in go.Components.ToArray())
			{
				DestroyComponent(component);
			}
			foreach (Transform child in go.transform.Children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go.IsDestroyed = true;
			go.ActiveState = false;
			Objects.Remove(go);
		}

		private static void DestroyComponent(Component component)
		{
			if (component.IsDestroyed)
			{
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				Disable(behaviour);
				StopCoroutines(behaviour);
				if (behaviour.Awoken)
				{
					MessageCache.Invoke(behaviour, "OnDestroy", null);
				}
				Behaviours.Remove(behaviour);
			}
			component.IsDestroyed = true;
		}

		#endregion

		#region coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			if (owner.IsDestroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				coroutine.Finished = true;
				return coroutine;
			}
			Coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
		{
			if ((object)routine != null && routine.Owner == owner)
			{
				Stop(routine);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine coroutine in Coroutines.ToArray())
			{
				if (coroutine.Owner == owner && coroutine.Routine == routine)
				{
					Stop(coroutine);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in Coroutines.ToArray())
			{
				if (coroutine.Owner == owner)
				{
					coroutine.Finished = true;
				}
			}
			Coroutines.RemoveAll(c => c.Finished);
		}

		private static void Stop(Coroutine coroutine)
		{
			for (Coroutine c = coroutine; c != null; c = c.Child)
			{
				c.Finished = true;
			}
			Coroutines.RemoveAll(c => c.Finished);
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in Coroutines.ToArray())
			{
				if (coroutine.Finished)
				{
					continue;
				}
				if (coroutine.Owner.IsDestroyed || !coroutine.Owner.gameObject.ActiveState)
				{
					coroutine.Finished = true;
					continue;
				}
				if (Ready(coroutine, endOfFrame))
				{
					Advance(coroutine);
				}
			}
			Coroutines.RemoveAll(c => c.Finished);
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.Wait == Coroutine.WaitKind.EndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			switch (c.Wait)
			{
				case Coroutine.WaitKind.Seconds:
					return GameTime >= c.WaitUntil;
				case Coroutine.WaitKind.Coroutine:
					return ((Coroutine)c.WaitingOn).Finished;
				case Coroutine.WaitKind.Www:
					return FrameCount > c.WaitFrame && ((WWW)c.WaitingOn).isDone;
				case Coroutine.WaitKind.Operation:
					return FrameCount > c.WaitFrame && ((AsyncOperation)c.WaitingOn).isDone;
				default:
					return FrameCount > c.WaitFrame;
			}
		}

		/// <summary>
		/// Runs the coroutine to its next yield and records what it waits for.
		/// </summary>
		private static void Advance(Coroutine c)
		{
			while (true)
			{
				c.Child = null;
				bool moved;
				try
				{
					moved = c.Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.Finished = true;
					return;
				}
				if (!moved || c.Finished)
				{
					c.Finished = true;
					return;
				}
				object value = c.Routine.Current;
				c.WaitFrame = FrameCount;
				c.WaitingOn = value;
				if (value is WaitForSeconds)
				{
					c.Wait = Coroutine.WaitKind.Seconds;
					c.WaitUntil = GameTime + ((WaitForSeconds)value).Seconds;
				}
				else if (value is WaitForEndOfFrame)
				{
					c.Wait = Coroutine.WaitKind.EndOfFrame;
				}
				else if (value is Coroutine || value is IEnumerator)
				{
					Coroutine nested = value as Coroutine;
					if (nested == null)
					{
						nested = StartCoroutine(c.Owner, (IEnumerator)value);
						c.Child = nested;
					}
					if (nested.Finished)
					{
						continue;
					}
					c.Wait = Coroutine.WaitKind.Coroutine;
					c.WaitingOn = nested;
				}
				else if (value is WWW)
				{
					c.Wait = Coroutine.WaitKind.Www;
				}
				else if (value is AsyncOperation)
				{
					c.Wait = Coroutine.WaitKind.Operation;
				}
				else
				{
					c.Wait = Coroutine.WaitKind.NextFrame;
				}
				return;
			}
		}

		#endregion

		#region loading and messages from outside

		internal static void AddOperation(AsyncOperation operation)
		{
			Operations.Add(operation);
		}

		/// <summary>
		/// Activates a level: a non-additive load first destroys every root object not kept with
		/// DontDestroyOnLoad; then the scene builder creates the scene.
		/// </summary>
		internal static void ActivateLevel(string levelName, bool additive)
		{
			if (SceneBuilder == null)
			{
				Debug.LogError("Level '" + levelName + "' couldn't be loaded: no scene builder is registered.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in Objects.ToArray())
				{
					if (!go.IsDestroyed && (object)go.transform.parent == null && !go.DontDestroy)
					{
						DestroyNow(go);
					}
				}
			}
			try
			{
				SceneBuilder(levelName);
				LoadedLevelName = levelName;
			}
			catch (Exception e)
			{
				Debug.LogError("Level '" + levelName + "' couldn't be loaded: " + e.Message);
			}
		}

		/// <summary>
		/// Queues work for the main thread (native callbacks, as UnitySendMessage); it runs at the
		/// start of the next frame.
		/// </summary>
		internal static void RunOnMainThread(Action action)
		{
			lock (MainThreadActions)
			{
				MainThreadActions.Enqueue(action);
			}
		}

		private static void RunMainThreadActions()
		{
			while (true)
			{
				Action action;
				lock (MainThreadActions)
				{
					if (MainThreadActions.Count == 0)
					{
						return;
					}
					action = MainThreadActions.Dequeue();
				}
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		/// <summary>
		/// UnitySendMessage: calls the method with the string argument on the named object's
		/// behaviours, next frame.
		/// </summary>
		internal static void SendMessageLater(string objectName, string methodName, string argument)
		{
			RunOnMainThread(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if ((object)target == null)
				{
					Debug.LogWarning("SendMessage: no GameObject named " + objectName);
					return;
				}
				target.SendMessage(methodName, argument);
			});
		}

		#endregion
	}
}
