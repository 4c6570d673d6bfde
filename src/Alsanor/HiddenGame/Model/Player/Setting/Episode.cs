using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.HiddenGame.Model.Data;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	/// <summary>
	/// Holds one episode's tasks and items and builds its progress and trailer on first use. Only
	/// assigning Items relinks back-references.
	/// </summary>
	public class Episode
	{
		private string _id;

		private List<ITask> _tasks = new List<ITask>();
		private List<IItem> _items = new List<IItem>();

		private Alsanor.HiddenGame.Model.Player.Progress.EpisodeProgress _progress;

		#region Editor loaded Data

		[LitJson.JsonIgnore]
		public EpisodeData Data;

		[LitJson.JsonIgnore]
		public List<SceneBackground> SceneBackgrounds = new List<SceneBackground>();

		[LitJson.JsonIgnore]
		public List<Alsanor.HiddenGame.Model.Characters.CharacterData> CharacterDatas = new List<Alsanor.HiddenGame.Model.Characters.CharacterData>();
		#endregion

		[LitJson.JsonIgnore]
		private Alsanor.HiddenGame.Model.General.Cutscene _trailer;

		public Alsanor.HiddenGame.Model.Player.Setting.General.EpisodeAudio EpisodeAudio = new Alsanor.HiddenGame.Model.Player.Setting.General.EpisodeAudio();

		public Episode()
		{
		}

		public Episode(string id) : this()
		{
			Id = id;
		}

		public string Id
		{
			get { return _id;}
			// Spaces are stripped and the id is lower-cased, so "Case One" becomes "caseone". Null
			// stays null.
			set { _id = (value != null) ? value.Replace(" ", string.Empty).ToLower() : value; }
		}

		[LitJson.JsonIgnore]
		public Alsanor.HiddenGame.Model.Player.Progress.EpisodeProgress Progress
		{
			get
			{
				// Built and linked on first read, so the getter never returns null. The setter
				// stores the value without relinking.
				if (_progress == null)
				{
				_progress = new Alsanor.HiddenGame.Model.Player.Progress.EpisodeProgress();
				_progress.SetEpisodeAndRelinkSubProgresses(this);
	 
				}
				return _progress;
			}
			set { _progress = value; }
		}

		public List<ITask> Tasks
		{
			get { return _tasks; }
			set { _tasks = value; }
		}

		[LitJson.JsonIgnore]
		public IEnumerable<ITask> OpenTasks
		{
			get
			{
				// Evaluated on each enumeration, so it reflects the current PossibleToStart
				// values.
				return Tasks.Where(task => task.PossibleToStart);
			}
		}

		[LitJson.JsonIgnore]
		public bool HasOpenStoryTasks
		{
			get
			{
				return OpenTasks.Where(t => t.IsStoryTask).Any();
			}
		}

		[LitJson.JsonIgnore]
		public IEnumerable<ITask> CompletedTasks
		{
			get
			{
				return Tasks.Where(task => task.Progress.Completed);
			}
		}

		public List<IItem> Items
		{
			get { return _items; }
			// Assigning the list, as deserialization does, sets each item's Episode and then
			// relinks tasks and puzzles. Adding to the list later does neither.
			set
			{
				_items = value;
				foreach (IItem item in _items) { item.Episode = this; }

				// Tasks get their Episode only here, so Tasks must already hold its final list
				// when Items is assigned.
				RelinkObjectsAfterDeserialization();
			}
		}

		public SceneBackground GetSceneBackground(string sceneId)
		{
			// Returns null when no background has this scene id.
			return SceneBackgrounds.FirstOrDefault(sb => sb.SceneId == sceneId);
		}

		public Alsanor.HiddenGame.Model.Characters.CharacterData GetCharacterData(string characterId)
		{
			// Matches the asset's name exactly, with case.
			return CharacterDatas.FirstOrDefault(cd => cd.name == characterId);
		}

		public Alsanor.HiddenGame.Model.General.Cutscene Trailer
		{
			get
			{
				if (_trailer == null)
				{
					// The id comes from Id at first access, e.g. "caseone.trailer", and does not
					// follow later Id changes.
					_trailer = new Alsanor.HiddenGame.Model.General.Cutscene();
					_trailer.Id = string.Format("{0}.trailer", Id);
				}
				return _trailer;
			}
		}

		/// <summary>
		/// Finds an Item of the generic type of the episode with the specified item id.
		/// </summary>
		/// <returns>The item instance of the generic type or null if nothing is found.</returns>
		/// <param name="itemId">The item id.</param>
		/// <typeparam name="I">The Item type.</typeparam>
		public I FindItem<I>(string itemId) where I : IItem
		{
			// Case-insensitive, and the first match wins.
			return (I)Items.Find(item => item is I && item.Id.EqualsIgnoreCase(itemId));
		}

		/// <summary>
		/// Finds all items of the generic type of the episode.
		/// </summary>
		/// <returns>The all items.</returns>
		/// <typeparam name="I">The Item type.</typeparam>
		public IEnumerable<I> FindAllItems<I>() where I : IItem
		{
			return FindAllItems(typeof(I)).Cast<I>();
		}

		/// <summary>
		/// Finds all items of the given type of the episode.
		/// </summary>
		/// <returns>The all items.</returns>
		/// <param name="itemType">The Item type.</param>
		public List<IItem> FindAllItems(System.Type itemType)
		{
			// Subclasses match too, so asking for Puzzle also returns EmptyPuzzle, SwipePuzzle and
			// TakeFingerprintsPuzzle items.
			return Items.FindAll(item => itemType.IsAssignableFrom(item.GetType()));
		}

		public IEnumerable<Scene> FindIncompleteScenes()
		{
			// A scene counts as incomplete while its mastery is below its maximum.
			return FindAllPlayableScenes().Where(scene => scene.Progress.Mastery < scene.MaxPossibleMastery);
		}

		public IEnumerable<Scene> FindAllPlayableScenes()
		{
			return FindAllItems<Scene>().Where(scene => scene.Playable);
		}


		/// <summary>
		/// Finds the item of the Episode with the specified item id.
		/// </summary>
		/// <returns>The item instance or null if nothing is found.</returns>
		/// <param name="itemId">The item id.</param>
		public IItem FindItem(string itemId)
		{
			return Items.Find(item => item.Id.EqualsIgnoreCase(itemId));
		}

		/// <summary>
			/// Finds the tasks.
			/// </summary>
			/// <returns>The tasks.</returns>
			/// <typeparam name="T">The Task type.</typeparam>
			public IEnumerable<T> FindTasks<T>() where T : ITask
		{
			return FindTasks(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Finds the tasks.
		/// </summary>
		/// <returns>The tasks.</returns>
		/// <param name="types">The types of the tasks.</param>
		public IEnumerable<ITask> FindTasks(params System.Type[] types)
		{
			// A null or empty types array returns every task. Otherwise a task matches if it is
			// assignable to any given type.
			return Tasks.Where(task => types.IsNullOrEmptyList() || types.Any(type => type.IsAssignableFrom(task.GetType())));
		}

		/// <summary>
			/// Finds the open tasks.
			/// </summary>
			/// <returns>The open tasks.</returns>
			/// <typeparam name="T">The Task type.</typeparam>
			public IEnumerable<T> FindOpenTasks<T>() where T : ITask
		{
			return FindOpenTasks(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Finds the open tasks.
		/// </summary>
		/// <returns>The open tasks.</returns>
		/// <param name="types">The types of the tasks.</param>
		public IEnumerable<ITask> FindOpenTasks(params System.Type[] types)
		{
			return FindTasks(types).Where(task => task.PossibleToStart);
		}

		/// <summary>
		/// Finds a unique item identifier.
		/// </summary>
		/// <returns>UniqueItemId.</returns>
		/// <param name="itemType">Item type.</param>
		/// <param name="proposedId">Proposed suffix.</param>
		public string FindUniqueItemId(System.Type itemType, string proposedId)
		{
			// Uses the short type name. For Clue and "knife" this gives "Clue_knife", then
			// "Clue_knife_1", "Clue_knife_2". A null or empty proposal gives "Clue", then
			// "Clue_1".
			int i = 0;
			
			proposedId = string.IsNullOrEmpty(proposedId) ? string.Empty : ("_" + proposedId);
			
			string result = itemType.Name + proposedId;
			
			while ((Items.Any(item => item.Id == result)))
			{
				result = itemType.Name + proposedId + "_" + ++i;
			}
			
			return result;
		}

		/// <summary>
		/// Creates a new task of generic type and adds it to tasks.
		/// </summary>
		/// <returns>The Task instance of generic type.</returns>
		/// <param name="idForTask">ID for new task.</param>
		/// <typeparam name="T">The task type to create.</typeparam>
		public T CreateAndAddTask<T>(string idForTask = null) where T : ITask, new()
		{
			return (T)CreateAndAddTask(typeof(T), idForTask);
		}

		/// <summary>
		/// Creates a new task of type and adds it to tasks.
		/// </summary>
		/// <returns>The Task instance.</returns>
		/// <param name="taskType">Task type.</param>
		/// <param name="idForTask">ID for new task.</param>
		public ITask CreateAndAddTask(System.Type taskType, string idForTask = null)
		{
			ITask task = (ITask)System.Activator.CreateInstance(taskType);
			// Unlike item ids, the task id is used as given, and null is allowed.
			task.Id = idForTask;
			task.Episode = this;
			Tasks.Add(task);
			return task;
		}

		/// <summary>
		/// Adds a task for a given id.
		/// </summary>
		/// <param name="task">Task type.</param>
		/// <param name="idForTask">ID for new task.</param>
		public void AddTask(ITask task, string idForTask)
		{
			task.Id = idForTask;
			task.Episode = this;
			Tasks.Add(task);
		}

		/// <summary>
		/// Creates and adds item and task of generic type.
		/// </summary>
		/// <returns>The Task instance.</returns>
		/// <param name="itemId">Id for new item.</param>
		/// <param name="idForTask">Id for new task.</param>
		/// <typeparam name="T">The task type to create.</typeparam>
		/// <typeparam name="K">The item type to create.</typeparam>
		public T CreateAndAddTaskWithItem<T, K>(string itemId, string idForTask = null) where T : ITask, new() where K : IItem, new()
		{
			T task = CreateAndAddTask<T>(idForTask);
			// The item id is passed through FindUniqueItemId, so it is prefixed with the type
			// name.
			task.Item = CreateAndAddItem<K>(itemId);
			return task;
		}

		/// <summary>
		/// Creates a new item of generic type and adds it to items.
		/// </summary>
		/// <returns>The item instance of the generic type.</returns>
		/// <param name="idForItem">Id for new item.</param>
		/// <typeparam name="T">The Item type to create.</typeparam>
		public T CreateAndAddItem<T>(string idForItem) where T : IItem, new()
		{
			return (T)CreateAndAddItem(idForItem, typeof(T));
		}

		/// <summary>
		/// Creates a new item of type and adds it to items.
		/// </summary>
		/// <returns>The item instance of the type.</returns>
		/// <param name="idForItem">Id for new item.</param>
		/// <param name="itemType">Item type.</param>
		public IItem CreateAndAddItem(string idForItem, System.Type itemType)
		{
			// Needs a public parameterless constructor on itemType.
			IItem item = (IItem)System.Activator.CreateInstance(itemType);
			item.Id = FindUniqueItemId(itemType, idForItem);
			item.Episode = this;
			Items.Add(item);
			return item;
		}

		/// <summary>
		/// Unloads the scene data. Call this if the editor has opened the episode
		/// </summary>
		public void UnloadSceneData()
		{
			//clear scene bundles
			foreach (Scene scene in FindAllItems<Scene>())
			{
				// Clue sprites are destroyed only for scenes whose bundle was loaded.
				if (scene.Bundle != null)
				{
					// Unload(true) also unloads objects already loaded from the bundle.
					scene.Bundle.Unload(true);
					GameObject.Destroy(scene.Bundle);
					scene.Bundle = null;
					
					//clear scene clue sprites
					foreach (Clue clue in scene.Clues)
					{
						// Null entries in Clues are skipped.
						if (clue != null)
						{
							clue.Sprite.DestroyAsset();
						}
					}
				}
			}

			//clear backgrounds
			foreach (SceneBackground background in SceneBackgrounds)
			{
				foreach (LayerSprite sprite in background.AllSprites)
				{
					sprite.Sprite.DestroyAsset();
				}
			}
			
			// Afterwards SceneBackgrounds and Data are null, so GetSceneBackground and a second
			// call fail until they are set again.
			SceneBackgrounds = null;

			//clear EpisodeData
			Data.Clear();
			Data.DestroyAsset();
			Data = null;
		}

		private void RelinkObjectsAfterDeserialization()
		{
			foreach (ITask task in Tasks) { task.Episode = this; }

			foreach (Puzzle puzzle in FindAllItems<Puzzle>())
			{
				// An id that matches no clue leaves RelatedClue null.
				if (!string.IsNullOrEmpty(puzzle.RelatedClueId))
				{
					puzzle.RelatedClue = FindItem<Clue>(puzzle.RelatedClueId);
				}
			}
		}

		/// <summary>
		/// Sets the progress and relinks the episode instance of the the sub progresses.
		/// </summary>
		/// <param name="episodeProgress">The progress.</param>
		public void SetProgressAndTriggerRelinkOfSubProgresses(Alsanor.HiddenGame.Model.Player.Progress.EpisodeProgress episodeProgress)
		{
			// Null is accepted; the Progress getter then creates a fresh progress on its next
			// read.
			_progress = episodeProgress;

			if (_progress != null)
			{
				_progress.SetEpisodeAndRelinkSubProgresses(this);
			}
		}

	}
}
