/*
 * Declares an interface with one string and one int property.
 */
namespace SbsUnity.Tests
{
	public interface IDummy
	{
		string Str {get;set;}
		int MyInt {get;set;}
	}
}
