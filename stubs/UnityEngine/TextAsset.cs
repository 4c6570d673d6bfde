// Stand-in for Unity's TextAsset (engine not available here): the contents of a text or binary file.
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A file's contents as text and bytes.
	/// </summary>
	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			_bytes = bytes;
		}

		internal TextAsset(string name, string text) : this(name, Encoding.UTF8.GetBytes(text ?? string.Empty))
		{
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}

		/// <summary>
		/// The bytes as UTF-8 (without a byte order mark).
		/// </summary>
		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); }
		}
	}
}
