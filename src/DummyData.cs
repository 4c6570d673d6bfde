/*
 * Fixed sample values that the error tracking test registers and sends as metadata.
 */
using System;

public class DummyData {
	public string name = "TestData";
	public int number = 10;
	public Boolean isAwesome = true;
}
