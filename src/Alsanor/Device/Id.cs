using System;
using System.IO;
using UnityEngine;

namespace Alsanor.Device
{
	/// <summary>
	/// The device's unique id: a random id made on first use and kept in a file under
	/// persistentDataPath, so it stays the same across launches.
	/// </summary>
	public static class Id
	{
		private const string FILE_NAME = "deviceId";
		private static readonly object _lock = new object();
		private static string _id;

		public static string uniqueIdentifier
		{
			get
			{
				lock (_lock)
				{
					if (_id == null)
					{
						_id = LoadOrCreate();
					}
					return _id;
				}
			}
		}

		private static string LoadOrCreate()
		{
			string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
			if (File.Exists(path))
			{
				string stored = File.ReadAllText(path).Trim();
				if (stored.Length > 0)
				{
					return stored;
				}
			}
			string id = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, id);
			return id;
		}
	}
}
