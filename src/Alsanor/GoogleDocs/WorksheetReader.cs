using System;
using System.IO;
using LitJson;
using Promises;

namespace Alsanor.GoogleDocs
{
	/// <summary>
	/// Reads the rows of one worksheet of a spreadsheet as objects whose members are named like the
	/// columns. The worksheets come from a local folder named by the environment variable
	/// HIDDENGAME_WORKSHEETS, as "&lt;folder&gt;/&lt;spreadsheet&gt;/&lt;worksheet&gt;.json" holding a
	/// JSON array of rows; without that setting every read fails.
	/// </summary>
	public static class WorksheetReader
	{
		public const string SOURCE_VARIABLE = "HIDDENGAME_WORKSHEETS";

		/// <summary>
		/// Reads the worksheet on a background thread.
		/// </summary>
		public static Promise<T[]> GetTable<T>(string folderName, string spreadsheetName, string worksheetName)
		{
			return Promise.WithAction(() => GetTableAwait<T>(folderName, spreadsheetName, worksheetName));
		}

		/// <summary>
		/// Reads the worksheet at once; throws when it can't be read.
		/// </summary>
		public static T[] GetTableAwait<T>(string folderName, string spreadsheetName, string worksheetName)
		{
			string root = Environment.GetEnvironmentVariable(SOURCE_VARIABLE);
			if (string.IsNullOrEmpty(root))
			{
				throw new InvalidOperationException("No worksheet source: " + SOURCE_VARIABLE + " is not set");
			}
			string path = Path.Combine(Path.Combine(Path.Combine(root, folderName), spreadsheetName), worksheetName + ".json");
			return JsonMapper.ToObject<T[]>(File.ReadAllText(path));
		}
	}
}
