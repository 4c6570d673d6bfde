// Stand-in for SimpleJSON's JSONData (SimpleJSON plugin not available here): a leaf holding a string, number or bool.
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A leaf. Its text is kept as given; its tag says whether it is written quoted (Value) or bare
	/// (numbers and bools). A JSON null is a leaf with a null text, written as null.
	/// </summary>
	public class JSONData : JSONNode
	{
		private string _value;
		private JSONBinaryTag _tag;

		public JSONData(string aData)
			: this(aData, JSONBinaryTag.Value)
		{
		}

		internal JSONData(string aData, JSONBinaryTag tag)
		{
			_value = aData;
			_tag = tag;
		}

		public override string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public override JSONBinaryTag Type
		{
			get { return _tag; }
			set { _tag = value; }
		}

		internal override void WriteTo(StringBuilder sb)
		{
			if (_value == null)
				sb.Append("null");
			else if (_tag == JSONBinaryTag.Value)
				WriteString(sb, _value);
			else
				sb.Append(_value);
		}
	}
}
