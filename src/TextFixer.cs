/*
 * Disables and then re-enables this object's Text component once, at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFixer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Text>().enabled = false;
        GetComponent<Text>().enabled = true;
	}
}
