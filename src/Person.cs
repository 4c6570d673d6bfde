/// <summary>
/// Plain data holder pairing a name string with an integer age.
/// </summary>
public class Person {
	public string Name;
	public int Age;
}
