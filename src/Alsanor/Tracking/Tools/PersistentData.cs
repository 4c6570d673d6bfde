using System;
using System.IO;
using LitJson;

namespace Alsanor.Tracking.Tools
{
	/// <summary>
	/// A value kept as JSON in one file. data is a fresh T until Load finds the file; Write
	/// replaces the file with the current data.
	/// </summary>
	public class PersistentData<T> where T : new()
	{
		private readonly string _path;
		private readonly object _lock = new object();

		public T data { get; private set; }

		public PersistentData(string path)
		{
			_path = path;
			data = new T();
		}

		/// <summary>
		/// Reads the file if it exists; a missing or unreadable file leaves a fresh T.
		/// </summary>
		public void Load()
		{
			lock (_lock)
			{
				if (!File.Exists(_path))
				{
					data = new T();
					return;
				}
				try
				{
					data = JsonMapper.ToObject<T>(File.ReadAllText(_path));
				}
				catch (Exception e)
				{
					Log.Warning("PERSISTENT DATA : COULD NOT READ " + _path + " (" + e.Message + ")");
					data = new T();
				}
			}
		}

		/// <summary>
		/// Writes through a temporary file, so a crash mid-write keeps the old file.
		/// </summary>
		public void Write()
		{
			lock (_lock)
			{
				string directory = Path.GetDirectoryName(_path);
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}
				string temporary = _path + ".tmp";
				File.WriteAllText(temporary, JsonMapper.ToJson(data));
				File.Move(temporary, _path, true);
			}
		}
	}
}
