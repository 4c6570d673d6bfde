/*
 * Sets the object's local scale to zero as soon as the component awakes.
 */
using UnityEngine;

public class ScaleToZeroOnAndroid : MonoBehaviour {
	void Awake () {
		this.transform.localScale = Vector3.zero;
	}
}
