// Stand-in for SimpleJSON's JSONBinaryTag (SimpleJSON plugin not available here): the kind of a JSON node.
namespace SimpleJSON
{
	/// <summary>
	/// Kind of a node. A leaf's tag decides how it is written: Value as a quoted string, the
	/// others as bare literals.
	/// </summary>
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7
	}
}
