/*
 * Unity test harness for SBS error tracking. Start initializes the service with a game id,
 * authenticates, takes the error tracker, registers a DummyData instance for serialization and
 * adds two breadcrumbs. A Crash button sized to the screen then sends two error notifications, one
 * without and one with DummyData metadata. It follows with a failed assertion, a caught index
 * error and finally an uncaught NullReferenceException. NoInlining keeps each test method as its
 * own frame in stack traces.
 */
using UnityEngine;
using Alsanor.Services;
using Alsanor.Services.ErrorTracking;
using System;
using System.Runtime.CompilerServices;

public class SbsErrorTrackingTest : MonoBehaviour {

	const string sbsGameId = "YOUR_SBS_GAME_ID";

	SbsErrorTracking et;

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Start () {
		Debug.Log("CREATE ERROR TRACKING");
		SBS.Init(sbsGameId);

		Debug.Log("AUTHENTICATE");
		SBS.Authentication.Authenticate();

		Debug.Log("START ERROR TRACKING");
		et = SBS.ErrorTracking;

		Debug.Log("REGISTER DATA");
		et.RegisterObjectToSerialize("DummyData", new DummyData());

		AddBreadcrumbs();
	}

	void OnGUI(){
		GUIStyle s = GUI.skin.label;
		// Scales text with the screen; for example, a width of 800 px gives a font size of 20.
		int fontSize = Screen.width / 40;
		GUI.skin.button.fontSize = fontSize;
		
		GUI.skin.box.fontSize = 
		s.fontSize = fontSize;
		
		// The button's top-left corner sits at screen centre, and it is one fifth of the width by
		// one tenth of the height.
		if (GUI.Button(new Rect(Screen.width / 2f, Screen.height / 2f, Screen.width / 5f, Screen.height / 10f), "Crash")) {
			Debug.Log("TEST NOTIFY ERROR");
			TextNotifyError();

			Debug.Log("TEST ASSERTION");
			TestAssertion();

			Debug.Log("TEST EXCEPTION HANDLING");
			TestExceptionHandling();
		}
	}

	void PrintLine(string message){
		et.Print(message);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void AddBreadcrumbs(){
		et.AddBreadcrumb("Test Breadcrumb 1");
		et.AddBreadcrumb("Test Breadcrumb 2");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void TestAssertion() {
		et.Assert(false, "Test assertion failed!");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void TextNotifyError(){
		PrintLine("notify error without metadata");
		Exception e = new Exception("notify error without metadata");
		et.NotifyError(e);

		PrintLine("notify error with metadata");
		e = new NullReferenceException("notify error with metadata");
		et.NotifyError(e, new DummyData());
	}

	void TestExceptionHandling(){
		PrintLine("CatchIndexOutOfRangeException");
		CatchIndexOutOfRangeException();
		
		PrintLine("ThrowNullReferenceException");
		// This throw is not caught, so it escapes OnGUI.
		ThrowNullReferenceException();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void ThrowNullReferenceException(){
		throw new NullReferenceException("test");
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	void TriggerNullReferenceException(){
		string r = null;
		r.Remove(0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void ThrowIndexOutOfRangeException() {
		var dummy = "test";
		throw new IndexOutOfRangeException(dummy);
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	void TriggerIndexOutOfRangeException() {
		var array = new string[] { "" };
		// Index 3 on a one-element array throws IndexOutOfRangeException, which the caller
		// catches.
		array[3].ToString();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	void CatchIndexOutOfRangeException() {
		try {
			TriggerIndexOutOfRangeException();
		}catch(Exception e) {
			PrintLine("exception caught " + e.ToString());
		}
	}
}
