// Stand-in for Unity's Resources (engine not available here): assets read from the build output's Assets/Resources folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets from Assets/Resources in the build output. A path names a file without its
	/// extension. Text files (.txt .json .bytes .xml .csv …) give TextAssets; a file of any other
	/// extension stands for a Sprite/Texture/AudioClip/Material, which is a blank placeholder named
	/// after the file. Missing files give null.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		internal static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Root, path);
			string directory = Path.GetDirectoryName(full);
			if (!Directory.Exists(directory))
			{
				return null;
			}
			string fileName = Path.GetFileName(full);
			foreach (string file in Directory.GetFiles(directory))
			{
				if (Path.GetFileNameWithoutExtension(file) == fileName)
				{
					Object asset = CreateAsset(file, systemTypeInstance);
					if ((object)asset != null)
					{
						return asset;
					}
				}
			}
			return null;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load(path, typeof(T)));
		}

		/// <summary>
		/// All assets of type T in the folder (not its subfolders).
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string directory = Path.Combine(Root, path);
			if (Directory.Exists(directory))
			{
				List<string> files = new List<string>(Directory.GetFiles(directory));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					T asset = CreateAsset(file, typeof(T)) as T;
					if ((object)asset != null)
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Nothing is cached here, so there is nothing to unload.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(true);
		}

		private static Object CreateAsset(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			bool text = Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
			if (text)
			{
				return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(name, File.ReadAllBytes(file)) : null;
			}
			if (type == typeof(Object) || type == typeof(TextAsset) || Path.GetExtension(file) == ".meta")
			{
				return null;
			}
			return Placeholders.Create(type, name);
		}
	}

	/// <summary>
	/// Blank art and sound assets standing for files that are not drawn or played here.
	/// </summary>
	internal static class Placeholders
	{
		/// <summary>
		/// A blank Sprite/Texture/AudioClip/Material (or any other asset type made by its
		/// parameterless constructor) with the given name.
		/// </summary>
		public static Object Create(Type type, string name)
		{
			Object asset;
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				asset = new Texture2D(4, 4);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			asset.name = name;
			return asset;
		}
	}
}
