/*
 * At start, reads the device's unique identifier and writes it to both logs.
 */
using System;
using UnityEngine;
using Alsanor.Device;

public class Example : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string id = Id.uniqueIdentifier;
		Debug.Log("UNIQUE DEVIDE ID : "+id);
		Console.WriteLine("UNIQUE DEVIDE ID : " + id);
	}
}
